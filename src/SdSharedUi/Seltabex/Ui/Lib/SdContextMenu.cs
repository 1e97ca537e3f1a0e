/*
 * Base for a context-menu entry: a subclass supplies Name and OnCommand, and Command runs
 * OnCommand when executed.
 */
using System.Reactive;
using ReactiveUI;

namespace Seltabex.Ui.Lib {
	public abstract class SdContextMenu : ReactiveObject {
		public ReactiveCommand<Unit, Unit> Command { get; }

		public abstract string Name { get; }
		public abstract void   OnCommand();

		public SdContextMenu() {
			Command = ReactiveCommand.Create<Unit>(p => OnCommand());
		}
	}
}
