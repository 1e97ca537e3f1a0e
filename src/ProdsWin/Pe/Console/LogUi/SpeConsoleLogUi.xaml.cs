/*
 * Modal dialog for the console's logging option; it builds its own view model and binds the title,
 * the OK button and the debug checkbox to it.
 */
using System.Reactive.Disposables;
using Diag.Ui.Dialogs;
using ReactiveUI;

namespace Diag.Collect.Products.Win.Pe.Console.LogUi
{
    /// <summary>
    /// Interaction logic for SpeConsoleLogUi.xaml
    /// </summary>
    public partial class SpeConsoleLogUi : ReactiveWindow<SpeConsoleLogUiVm>, IClose
    {
        public SpeConsoleLogUi()
        {
            InitializeComponent();
            Owner = System.Windows.Application.Current.MainWindow;
            Title = Diag.Properties.Current.ToolName;

            // The view model gets this window as IClose so OkCmd can close it. Callers set
            // ViewModel.SpeConsoleUiState after construction and before the window is shown.
            ViewModel = new SpeConsoleLogUiVm(this);

            this.WhenActivated(disposables =>
            {
                this.OneWayBind(ViewModel, vm => vm.ProductTitle, v => v.productTitle.Text)
                    .DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.OkCmd, v => v.okButton.Command)
                    .DisposeWith(disposables);
                // Two-way binding: ticking the box writes IsDebugLogging straight into the state
                // object the caller passed in.
                this.Bind(ViewModel, vm => vm.SpeConsoleUiState.IsDebugLogging, v => v.loggingCheckBox.IsChecked)
                    .DisposeWith(disposables);
            });
        }

        public void Close(bool? result)
        {
            DialogResult = result;
            Close();
        }
    }
}
