using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Diag.Ui.Dialogs
{
    /// <summary>
    /// Holds the file name and status text shown while a file opens; the caller updates them and
    /// closes the dialog.
    /// </summary>
    public class ShowFileOpeningVm : ViewModel
    {
        private IClose _view;

        public ShowFileOpeningVm(IClose view)
        {
            _view = view;
        }

        [Reactive]
        public string File { get; set; }
        [Reactive]
        public string Status { get; set; }

        protected override void OnActivated(System.Reactive.Disposables.CompositeDisposable disposables)
        {
            //No need to implement, as the dialog can be closed directly after it had been shown
        }
    }
}
