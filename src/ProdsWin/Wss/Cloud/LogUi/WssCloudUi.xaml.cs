/*
 * Code-behind for a modal logging-options dialog owned by the main window.
 */
using System.Reactive.Disposables;
using ReactiveUI;
using Diag.Ui.Dialogs;

namespace Diag.Collect.Products.Win.Wss.Cloud.LogUi
{
    public partial class WssCloudUi : IClose
    {
        public WssCloudUi()
        {
            InitializeComponent();

            Owner = System.Windows.Application.Current.MainWindow;
            Title = Properties.Current.ToolName;
            // The view model gets this window as its IClose, so its OK command can close the
            // dialog.
            ViewModel = new WssCloudUiVm(this);

            // The bindings last only while the view is active, and the checkbox is bound both ways
            // to the network-logging flag.
            this.WhenActivated(disposables =>
            {
                this.OneWayBind(ViewModel, vm => vm.ProductTitle, v => v.productTitle.Text).DisposeWith(disposables);
                this.Bind(ViewModel, vm => vm.WssCloudUiState.IsNetworkLogging, v => v.traceCheckBox.IsChecked).DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.OkCmd, v => v.okButton.Command).DisposeWith(disposables);
            });
        }

        public void Close(bool? result)
        {
            // DialogResult is set before closing so the result reaches the code that showed the
            // dialog.
            DialogResult = result;
            Close();
        }
    }
}
