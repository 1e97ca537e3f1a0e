/*
 * Builds the Endpoint Protection logging dialog's commands when the view is activated. The
 * EtwTrace held by the shared EpAgentUiState is wrapped in an EtwVm, and each preset command
 * updates both the state's logging flags and the EtwVm's logging type, so the two stay in step.
 * EpAgentUiState must be assigned before activation, because OnActivated reads its EtwTrace. OK
 * lets EtwVm finish its changes, then closes the view with true.
 */
using System.Reactive;
using System.Collections.Generic;
using System.Reactive.Disposables;
using Diag.Ui.Dialogs;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Diag.Collect.Win.Ui.Controls.Etw;

namespace Diag.Collect.Products.Win.Sep.Agent.LogUi
{
    /// <summary>
    /// View Model for the Endpoint Protection state UI and flows. 
    /// </summary>
    public class EpAgentUiVm : Ui.ViewModel
    {
        /// <summary>
        /// Provider names that AlsWppCmd passes to EtwVm.SetGuidsSelected; the list is static, so
        /// every instance shares it.
        /// </summary>
        private static List<string> AlsWppSelectedProviderNames = new List<string>
        {
            "AC", 
            "cc", 
            "ccSetDriver", 
            "CIDS", 
            "defutils", 
            "DC", 
            "DULU",
            "FW", 
            "lue", 
            "microdefs", 
            "NAK", 
            "sep", 
            "SMS", 
            "SND", 
            "PelvetroEPSecFlt", 
            "SYMSCAN",
        };

        IClose _view;

        public string ProductTitle => "Logging Options for " + EpAgentUiState?.ComponentTitle;

        /// <summary>
        /// UI State. Clone this for OK confirmation.
        /// </summary>
        [Reactive]
        public EpAgentUiState EpAgentUiState { get; set; }

        /// <summary>
        /// Window wiring and control.
        /// </summary>
        [Reactive]
        public EtwVm EtwVm { get; set; }

        public ReactiveCommand<Unit, Unit> OkCmd { get; set; }
        public ReactiveCommand<Unit, Unit> DisableCmd { get; set; }
        public ReactiveCommand<Unit, Unit> StandardCmd { get; set; }
        public ReactiveCommand<Unit, Unit> WppRebootCmd { get; set; }
        public ReactiveCommand<Unit, Unit> CommunicationsCmd { get; set; }
        public ReactiveCommand<Unit, Unit> AlsWppCmd { get; set; }

        public EpAgentUiVm(IClose view)
        {
            _view = view;
        }

        protected override void OnActivated(CompositeDisposable disposables)
        {
            // Built here rather than in the constructor because it needs EpAgentUiState, which is
            // assigned after construction; a null state throws at this line.
            EtwVm = new EtwVm(EpAgentUiState.EtwTrace);

            OkCmd = ReactiveCommand.Create<Unit>(p => {
                EtwVm.OkClicked();
                _view.Close(true);
            });

            DisableCmd = ReactiveCommand.Create<Unit>(p => {
                EpAgentUiState.SetDisabled();
                EtwVm.SetLoggingType(EtwVm.LoggingType.Disabled);
            });

            StandardCmd = ReactiveCommand.Create<Unit>(p => {
                EpAgentUiState.SetDefault();
                EtwVm.SetDefault();
            });

            WppRebootCmd = ReactiveCommand.Create<Unit>(p => {
                // SetWppOnly clears only the client management, agent and NTR flags, so TSE, EAP
                // and Sylink keep their values; EtwVm is reset to its defaults before its type
                // becomes WppReboot.
                EpAgentUiState.SetWppOnly();
                EtwVm.SetDefault();
                EtwVm.SetLoggingType(EtwVm.LoggingType.WppReboot);
            });

            CommunicationsCmd = ReactiveCommand.Create<Unit>(p => {
                EpAgentUiState.SetCommunicationsOnly();
                EtwVm.SetLoggingType(EtwVm.LoggingType.Disabled);
            });

            AlsWppCmd = ReactiveCommand.Create<Unit>(p => {
                // Keeps the standard state preset and then narrows the ETW side to WPP with a
                // fixed provider selection.
                EpAgentUiState.SetDefault();
                EtwVm.SetLoggingType(EtwVm.LoggingType.Wpp);
                EtwVm.SetGuidsSelected(AlsWppSelectedProviderNames);
            });

        }
    }
}
