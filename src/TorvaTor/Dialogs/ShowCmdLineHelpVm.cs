/*
 * View model for the command-line help dialog; activation subscribes nothing.
 */
using System.Reactive.Disposables;

using Diag.Ui;

namespace Diag.Collect.Win.Dialogs {
	public class ShowCmdLineHelpVm : ViewModel {

        protected override void OnActivated( CompositeDisposable disposables ) { }

	}
}
