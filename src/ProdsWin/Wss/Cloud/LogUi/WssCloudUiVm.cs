/*
 * View model for the logging dialog. It exposes the title, the shared state and an OK command that
 * closes the view with a true result.
 */
using System.Reactive;
using System.Reactive.Disposables;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Diag.Ui.Dialogs;

namespace Diag.Collect.Products.Win.Wss.Cloud.LogUi
{
    public class WssCloudUiVm : Ui.ViewModel
    {
        private readonly IClose _view;

        /// <summary>
        /// With no state set, the title ends after "for ".
        /// </summary>
        public string ProductTitle => "Logging Options for " + WssCloudUiState?.ComponentTitle;
        [Reactive] public WssCloudUiState WssCloudUiState { get; set; }
        public ReactiveCommand<Unit, Unit> OkCmd { get; set; }

        public WssCloudUiVm(IClose view)
        {
            _view = view;
        }

        protected override void OnActivated(CompositeDisposable disposables)
        {
            // The command is created on activation, so it is null until the view activates.
            OkCmd = ReactiveCommand.Create<Unit>(p =>
            {
                _view.Close(true);
            });
        }
    }
}
