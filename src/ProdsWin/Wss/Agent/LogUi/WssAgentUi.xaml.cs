/*
 * Logging options dialog for the WSS Agent, owned by the application's main window. The
 * constructor creates the view model with this window as its IClose target. On activation it binds
 * the title; the Disable, Standard, WPP reboot and OK commands; the ETW control's view model and
 * trace; and the network logging checkbox. The bindings are disposed through the activation's
 * disposables.
 */
using System.Reactive.Disposables;
using System.Windows;

using ReactiveUI;

using Diag.Collect.Win.Ui.Controls.Etw;
using Diag.Ui.Dialogs;

using Microsoft.Win32;

namespace Diag.Collect.Products.Win.Wss.Agent.LogUi
{
    public partial class WssAgentUi : ReactiveWindow<WssAgentUiVm>, IClose
    {
        public WssAgentUi()
        {
            InitializeComponent();
            {
                Owner = Application.Current.MainWindow!;
                Title = Properties.Current.ToolName;
                ViewModel = new WssAgentUiVm(this);
                this.WhenActivated(disposables =>
                {
                    this.OneWayBind(ViewModel, vm => vm.ProductTitle, v => v.productTitle.Text).DisposeWith(disposables);
                    this.OneWayBind(ViewModel, vm => vm.DisableCmd, v => v.disableButton.Command).DisposeWith(disposables);
                    this.OneWayBind(ViewModel, vm => vm.StandardCmd, v => v.standardButton.Command).DisposeWith(disposables);
                    this.OneWayBind(ViewModel, vm => vm.WppRebootCmd, v => v.wppRebootButton.Command).DisposeWith(disposables);
                    // Wire EtwVm.
                    this.OneWayBind(ViewModel, vm => vm.EtwVm, v => v.etw.EtwVm).DisposeWith(disposables);
                    this.OneWayBind(ViewModel, vm => vm.WssAgentUiState.EtwTrace, v => v.etw.EtwTrace).DisposeWith(disposables);
                    // Wire main controls.
                    this.Bind(ViewModel, vm => vm.WssAgentUiState.IsNetworkLogging, v => v.traceCheckBox.IsChecked).DisposeWith(disposables);
                    this.OneWayBind(ViewModel, vm => vm.OkCmd, v => v.okButton.Command).DisposeWith(disposables);
                });
            }
        }
        
        #region IClose
        /// <summary>
        /// The view model's OK command calls this. DialogResult is set before Close so the dialog
        /// ends with that result.
        /// </summary>
        public void Close(bool? result)
        {
            DialogResult = result;
            Close();
        }
        #endregion
    }
}
