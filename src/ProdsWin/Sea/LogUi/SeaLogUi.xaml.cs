/*
 * Backs the Sea logging-options dialog. The window creates its view model with itself as the
 * IClose target, and on activation binds buttons, the title, the WSS blade controls and the ETW
 * control to it. When the view model activates, it builds an EtwVm over SeaUiState.EtwTrace and
 * creates the commands, so SeaUiState must be assigned before activation. Each preset command
 * updates SeaUiState and EtwVm together, and Ok commits the ETW settings before closing the dialog
 * with a true result.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Controls;
using Diag.Collect.Win.Lib;
using Diag.Ui.Dialogs;
using ReactiveUI;

namespace Diag.Collect.Products.Win.Sea.LogUi
{
	public class SeaLogUiVm : Diag.Ui.ViewModel
	{
		public string ProductTitle
		{
			// The null-conditional gives the bare prefix when no state is set. This getter raises
			// no change notification of its own.
			get { return "Logging Options for " + SeaUiState?.ComponentTitle; }
		}
		[ReactiveUI.Fody.Helpers.ReactiveAttribute]
		public SeaUiState SeaUiState { get; set; }

		[ReactiveUI.Fody.Helpers.ReactiveAttribute]
		public Diag.Collect.Win.Ui.Controls.Etw.EtwVm EtwVm { get; set; }

		public SeaLogUiVm(IClose view)
		{
			_view = view;
		}

		/// <summary>
		/// Runs on each activation, so EtwVm and every command are rebuilt from the current
		/// SeaUiState each time.
		/// </summary>
		protected override void OnActivated(CompositeDisposable disposables)
		{
			EtwVm = new Diag.Collect.Win.Ui.Controls.Etw.EtwVm(SeaUiState.EtwTrace);

			OkCmd = ReactiveUI.ReactiveCommand.Create((System.Reactive.Unit p) =>
			{
				// The ETW choices are committed before the view closes.
				EtwVm.OkClicked();
				_view.Close(true);
			});

			DisableCmd = ReactiveUI.ReactiveCommand.Create((System.Reactive.Unit p) =>
			{
				SeaUiState.SetDisabled();
				EtwVm.SetLoggingType(Diag.Collect.Win.Ui.Controls.Etw.EtwVm.LoggingType.Disabled);
			});

			StandardCmd = ReactiveUI.ReactiveCommand.Create((System.Reactive.Unit p) =>
			{
				SeaUiState.SetDefault();
				EtwVm.SetDefault();
			});

			WppRebootCmd = ReactiveUI.ReactiveCommand.Create((System.Reactive.Unit p) =>
			{
				// Default ETW settings are applied first and the logging type is then set to
				// WppReboot, so the type set last overrides whatever SetDefault chose.
				SeaUiState.SetWppOnly();
				EtwVm.SetDefault();
				EtwVm.SetLoggingType(Diag.Collect.Win.Ui.Controls.Etw.EtwVm.LoggingType.WppReboot);
			});
		}

		public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> OkCmd { get; set; }

		public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> DisableCmd { get; set; }

		public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> StandardCmd { get; set; }

		public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> WppRebootCmd { get; set; }

		// This sets up the close implementation
		private IClose _view;
	}
}
namespace Diag.Collect.Products.Win.Sea.LogUi
{
    /// <summary>
    /// Interaction logic for SeaLogUi.xaml
    /// </summary>
    public partial class SeaLogUi : ReactiveWindow<SeaLogUiVm>, IClose
    {
        public SeaLogUi()
        {
            InitializeComponent();
            // The view model is created here, before activation, and this constructor does not
            // assign its SeaUiState.
            Owner = System.Windows.Application.Current.MainWindow;
            this.Title = Diag.Properties.Current.ToolName;

            ViewModel = new SeaLogUiVm(this);

            // Bindings are made on activation and disposed on deactivation. Both blade panels show
            // only when IsWssBladeInstalled, and the network-traffic checkbox is bound in both
            // directions.
            this.WhenActivated(disposables =>
            {
                this.OneWayBind(ViewModel, vm => vm.DisableCmd, v => v.disableButton.Command).DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.StandardCmd, v => v.standardButton.Command).DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.ProductTitle, v => v.productTitle.Text).DisposeWith(disposables);

                this.OneWayBind(ViewModel, vm => vm.SeaUiState.IsWssBladeInstalled, v => v.wssBladePanel.Visibility, vmToViewConverterOverride: new ReactiveUI.BooleanToVisibilityTypeConverter()).DisposeWith(disposables);
                this.Bind(ViewModel, vm => vm.SeaUiState.IsWssBladeCaptureNetwork, v => v.wssBladeNetworkTrafficCheckBox.IsChecked).DisposeWith(disposables);

                this.OneWayBind(ViewModel, vm => vm.SeaUiState.IsWssBladeInstalled, v => v.bladeBorder.Visibility, vmToViewConverterOverride: new ReactiveUI.BooleanToVisibilityTypeConverter()).DisposeWith(disposables);

                this.OneWayBind(ViewModel, vm => vm.EtwVm, v => v.etw.EtwVm).DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.SeaUiState.EtwTrace, v => v.etw.EtwTrace).DisposeWith(disposables);

                this.OneWayBind(ViewModel, vm => vm.OkCmd, v => v.okButton.Command).DisposeWith(disposables);
            });
        }

        public void Close(bool? result)
        {
            // Setting DialogResult before Close passes the result back to the ShowDialog caller.
            DialogResult = result;
            Close();
        }
    }
}
