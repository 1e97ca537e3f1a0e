/*
 * Dialog window for setting the server product's logging. It is owned by the main window and
 * passes itself to its view model, which can close it through IClose. On activation it binds
 * controls to the view model and to the shared PeServerUiState. Two-way binds push the checkbox,
 * combo selection and v9 fields back into that state, while commands, the ETW view model and the
 * level list flow one way. Every binding is added to the activation's disposables, so it is
 * released when the window deactivates.
 */
using Diag.Ui.Dialogs;
using ReactiveUI;
using System.Reactive.Disposables;
using System.Windows;

namespace Diag.Collect.Products.Win.Pe.Server.LogUi {
   public partial class PeServerUi : ReactiveWindow<PeServerUiVm>, IClose {
      public PeServerUi() {
         InitializeComponent();
         Owner = Application.Current.MainWindow;
         Title = Properties.Current.ToolName;
         // The view model must exist before activation, because every binding below reads from it.
         ViewModel = new PeServerUiVm(this);

         this.WhenActivated(disposables => {
            this.OneWayBind(ViewModel, vm => vm.ProductTitle, v => v.productTitle.Text).DisposeWith(disposables);
            this.OneWayBind(ViewModel, vm => vm.DisableCmd, v => v.disableButton.Command).DisposeWith(disposables);
            this.OneWayBind(ViewModel, vm => vm.StandardCmd, v => v.standardButton.Command).DisposeWith(disposables);
            this.OneWayBind(ViewModel, vm => vm.WppRebootCmd, v => v.wppRebootButton.Command).DisposeWith(disposables);

            this.OneWayBind(ViewModel, vm => vm.EtwVm, v => v.etw.EtwVm).DisposeWith(disposables);
            this.OneWayBind(ViewModel, vm => vm.PeServerUiState.EtwTrace, v => v.etw.EtwTrace).DisposeWith(disposables);

            // One flag drives three controls: checking the box enables both the level combo box
            // and the v9 options panel.
            this.Bind(ViewModel, vm => vm.PeServerUiState.IsCsapiEnabled, v => v.csapiCheckBox.IsChecked).DisposeWith(disposables);
            this.Bind(ViewModel, vm => vm.PeServerUiState.IsCsapiEnabled, v => v.csapiComboBox.IsEnabled).DisposeWith(disposables);
            this.Bind(ViewModel, vm => vm.PeServerUiState.IsCsapiEnabled, v => v.v9Options.IsEnabled).DisposeWith(disposables);

            // ItemsSource is bound before SelectedItem so the selected CsApiLogStatus can be
            // matched against the list's items.
            this.OneWayBind(ViewModel, vm => vm.PeServerUiState.CsApiLogStatuses, v => v.csapiComboBox.ItemsSource).DisposeWith(disposables);
            this.Bind(ViewModel, vm => vm.PeServerUiState.CsApiLogStatus, v => v.csapiComboBox.SelectedItem).DisposeWith(disposables);


            // When IsV9 is false the converter hides the v9 options, although their values stay
            // bound to the state.
            this.OneWayBind(ViewModel, vm => vm.PeServerUiState.IsV9, v => v.v9Options.Visibility, new BooleanToVisibilityTypeConverter()).DisposeWith(disposables);
            this.Bind(ViewModel, vm => vm.PeServerUiState.Section, v => v.v9SectionTextBox.Text).DisposeWith(disposables);
            // The integer boxes write straight into FileSizeLimit and MaxLogFiles, which
            // Spe9LogFile.Create later copies.
            this.Bind(ViewModel, vm => vm.PeServerUiState.FileSizeLimit, v => v.v9FileSizeTextBoxInt.Value).DisposeWith(disposables);
            this.Bind(ViewModel, vm => vm.PeServerUiState.MaxLogFiles, v => v.v9MaxLogFilesTextBoxInt.Value).DisposeWith(disposables);

            this.OneWayBind(ViewModel, vm => vm.OkCmd, v => v.okButton.Command).DisposeWith(disposables);
         });
      }

      /// <summary>
      /// Sets DialogResult, which ShowDialog returns to the caller, and then closes the window.
      /// </summary>
      public void Close(bool? result) {
         DialogResult = result;
         Close();
      }
   }
}
