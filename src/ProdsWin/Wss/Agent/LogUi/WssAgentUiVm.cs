/*
 * View model for the WSS Agent logging dialog. The caller must assign WssAgentUiState before the
 * view activates. OnActivated builds EtwVm from that state's EtwTrace and creates the four
 * commands, which set the ETW logging type and the network flag. OK calls EtwVm.OkClicked and then
 * closes the view with true.
 */
using System.Reactive;
using System.Reactive.Disposables;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

using Diag.Collect.Win.Ui.Controls.Etw;
using Diag.Ui.Dialogs;

namespace Diag.Collect.Products.Win.Wss.Agent.LogUi
{
    public class WssAgentUiVm : Ui.ViewModel
    {
        public WssAgentUiVm(IClose view) : base()
        {
            _view = view;
            
        }

        #region Properties - RAISE
        /// <summary>
        /// This property is not reactive. With no state set, the null-conditional yields "Logging
        /// Options for ".
        /// </summary>
        public string ProductTitle => $"Logging Options for {WssAgentUiState?.ComponentTitle}";
        [Reactive] public WssAgentUiState WssAgentUiState { get; set; }

        [Reactive] public EtwVm EtwVm { get; set; }

        #endregion

        #region ReactiveCommands
        public ReactiveCommand<Unit, Unit> DisableCmd { get; set; }

        public ReactiveCommand<Unit, Unit> OkCmd { get; set; }

        public ReactiveCommand<Unit, Unit> StandardCmd { get; set; }
        public ReactiveCommand<Unit, Unit> WppRebootCmd { get; set; }
        #endregion

        #region MEMBERS
        private IClose _view;
        #endregion

        #region Methods
        protected override void OnActivated(CompositeDisposable disposables)
        {
            // Setup VMs.
            EtwVm = new EtwVm(WssAgentUiState.EtwTrace);
            // Setup Commands.
            OkCmd = ReactiveCommand.Create((Unit p) => { EtwVm.OkClicked(); _view.Close(true); });
            // Disable turns off both ETW tracing and network logging.
            DisableCmd = ReactiveCommand.Create((Unit p) => 
            { 
                EtwVm.SetLoggingType(EtwVm.LoggingType.Disabled);
                WssAgentUiState.IsNetworkLogging = false;
            });
            // Standard restores the ETW defaults and turns network logging on.
            StandardCmd = ReactiveCommand.Create((Unit p) => 
            {
                EtwVm.SetDefault();
                WssAgentUiState.IsNetworkLogging = true;
            });
            // WPP reboot starts from the ETW defaults, then switches the logging type, and leaves
            // network logging off.
            WppRebootCmd = ReactiveCommand.Create((Unit p) => 
            { 
                EtwVm.SetDefault();
                EtwVm.SetLoggingType(EtwVm.LoggingType.WppReboot);
                WssAgentUiState.IsNetworkLogging = false;
            });
        }
        #endregion
    }
}
