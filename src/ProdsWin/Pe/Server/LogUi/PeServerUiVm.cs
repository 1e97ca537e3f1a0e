/*
 * View model for the server logging dialog. On activation it wraps the state's ETW trace in an
 * EtwVm and creates four commands. Three are presets that set the ETW mode and the CSAPI flag
 * together. The fourth, OK, calls EtwVm.OkClicked and then closes with a true result.
 */
using System.Reactive;
using Diag.Collect.Win.Ui.Controls.Etw;
using Diag.Ui;
using Diag.Ui.Dialogs;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Diag.Collect.Products.Win.Pe.Server.LogUi
{
    public class PeServerUiVm : ViewModel
    {
        private IClose _view;
        public string ProductTitle => $"Logging Options for {PeServerUiState?.ComponentTitle}";

        [Reactive] public PeServerUiState PeServerUiState { get; set; }
        [Reactive] public EtwVm EtwVm { get; set; }
        public ReactiveCommand<Unit, Unit> DisableCmd { get; set; }
        public ReactiveCommand<Unit, Unit> StandardCmd { get; set; }
        public ReactiveCommand<Unit, Unit> WppRebootCmd { get; set; }
        public ReactiveCommand<Unit, Unit> OkCmd { get; set; }

        public PeServerUiVm(IClose view)
        {
            _view = view;
        }
        protected override void OnActivated(System.Reactive.Disposables.CompositeDisposable disposables)
        {
            // PeServerUiState must be set before activation, because its trace is read here.
            EtwVm = new EtwVm(PeServerUiState.EtwTrace);
            OkCmd = ReactiveCommand.Create<Unit>(p =>
            {
                // OkClicked runs before the dialog closes, so its effect on the trace is in place
                // before the caller reads the state.
                EtwVm.OkClicked();
                _view.Close(true);
            });
            DisableCmd = ReactiveCommand.Create<Unit>(p =>
            {
                EtwVm.SetLoggingType(EtwVm.LoggingType.Disabled);
                // The Disable preset turns CSAPI off along with the ETW logging type.
                PeServerUiState.IsCsapiEnabled = false;
            });
            StandardCmd = ReactiveCommand.Create<Unit>(p =>
            {
                EtwVm.SetDefault();
                PeServerUiState.IsCsapiEnabled = true;
            });
            WppRebootCmd = ReactiveCommand.Create<Unit>(p =>
            {
                // Defaults are set first, so the reboot preset starts from standard settings and
                // changes only the logging type.
                EtwVm.SetDefault();
                EtwVm.SetLoggingType(EtwVm.LoggingType.WppReboot);
                PeServerUiState.IsCsapiEnabled = true;
            });
        }
    }
}
