/*
 * Describes one dialog button: its caption, its visibility, the result it reports, and a command
 * that passes that result to the view model's Clicked.
 */
using System.Windows;
using ReactiveUI;

namespace Diag.Ui.Dialogs {

	public class ShowMessageButton : ReactiveObject {

		public string Title { get; set; }
		public bool IsVisible { get; set; }
		public MessageBoxResult IfClickedResult { get; set; }
		public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> Cmd { get; set; }

		public ShowMessageButton() : this( null, string.Empty, false, MessageBoxResult.None ) { }
		public ShowMessageButton( ShowMessageVm vm, string title, MessageBoxResult ifClickedResult ) :
			this( vm, title, true, ifClickedResult ) { }

		ShowMessageButton( ShowMessageVm vm, string title, bool isVisible, MessageBoxResult ifClickedResult ) {
			Title = title;
			IsVisible = isVisible;
			IfClickedResult = ifClickedResult;
			// IfClickedResult is read when the command runs. With no view model, as when built by
			// the parameterless constructor, the command does nothing.
			Cmd = ReactiveCommand.Create( ( System.Reactive.Unit p ) => vm?.Clicked( IfClickedResult ) );
		}
	}
}
