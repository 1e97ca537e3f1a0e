/*
 * Code-behind for the DLP Agent logging dialog, a ReactiveUI view over DlpAgentUiVm. The
 * constructor creates the view model with the window itself as its close target. On activation it
 * binds the buttons to view-model commands and binds the checkboxes, log level and file limits
 * two-way to the view model's DlpAgentUiState. It shows the logging grid only while the tools
 * password is valid. The view model closes the dialog through Close(bool?), and the password box
 * reports its changes through an event handler instead of a binding.
 */
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using Diag.Ui.Dialogs;
using JetBrains.Annotations;
using ReactiveUI;
using static System.Windows.MessageBoxImage;
using static System.Windows.MessageBoxResult;
using static Diag.Properties;

namespace Diag.Collect.Products.Win.Dlp.Agent.LogUi
{
    /// <summary>
    /// Interaction logic for DlpAgentUi.xaml
    /// </summary>
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public partial class DlpAgentUi : IClose
    {
        public DlpAgentUi()
        {
            InitializeComponent();

            // With the main window as its owner, the dialog stays in front of that window and is
            // centred against it when the XAML asks for owner placement.
            Owner = Application.Current.MainWindow;
            Title = Current.ToolName;
            ViewModel = new DlpAgentUiVm(this);

            // Bindings made inside WhenActivated are disposed through the disposables on
            // deactivation, so showing the view again does not stack duplicate bindings.
            this.WhenActivated(
                disposables =>
                {
                    // @formatter:off - Turn off ReSharper formatter
                    this.OneWayBind(ViewModel, vm => vm.ProductTitle, v => v.productTitle.Text).DisposeWith(disposables);

                    this.OneWayBind(ViewModel, vm => vm.DisableCmd, v => v.disableButton.Command).DisposeWith(disposables);
                    this.OneWayBind(ViewModel, vm => vm.StandardCmd, v => v.standardButton.Command).DisposeWith(disposables);

                    this.Bind(ViewModel, vm => vm.DlpAgentUiState.IsAgentDebugStrings, v => v.debugStrsCheckBox.IsChecked).DisposeWith(disposables);
                    this.Bind(ViewModel, vm => vm.DlpAgentUiState.IsEtw,               v => v.etwCheckBox.IsChecked).DisposeWith(disposables);

                    // The ETW options panel follows the same IsEtw value as the checkbox, so it is
                    // visible only while ETW is ticked.
                    this.OneWayBind(ViewModel, vm => vm.DlpAgentUiState.IsEtw, v => v.etwStackPanel.Visibility, new BooleanToVisibilityTypeConverter()).DisposeWith(disposables);

                    this.OneWayBind(ViewModel, vm => vm.TestingPasswordCmd, v => v.testPasswordButton.Command).DisposeWith(disposables);

                    this.OneWayBind(ViewModel, vm => vm.StatusImageSource, v => v.statusImage.Source).DisposeWith(disposables);
                    this.OneWayBind(ViewModel, vm => vm.StatusText, v => v.statusTextBlock.Text).DisposeWith(disposables);

                    // The logging settings stay hidden until the password test marks
                    // IsToolsPasswordValid true.
                    this.OneWayBind(ViewModel, vm => vm.DlpAgentUiState.IsToolsPasswordValid, v => v.loggingGrid.Visibility, new BooleanToVisibilityTypeConverter()).DisposeWith(disposables);

                    this.OneWayBind(ViewModel, vm => vm.Levels, v => v.logLevelsComboBox.ItemsSource).DisposeWith(disposables);
                    this.Bind(ViewModel, vm => vm.DlpAgentUiState.LogLevelDefaultLevel, v => v.logLevelsComboBox.SelectedItem).DisposeWith(disposables);

                    this.Bind(ViewModel, vm => vm.DlpAgentUiState.LoggingMaxFiles, v => v.maxFilesTextBox.Text).DisposeWith(disposables);
                    this.Bind(ViewModel, vm => vm.DlpAgentUiState.LoggingMaxFileSizeBytes, v => v.maxFileSizeTextBox.Text).DisposeWith(disposables);

                    this.OneWayBind(ViewModel, vm => vm.OkCmd, v => v.okButton.Command).DisposeWith(disposables);

                    ViewModel.ConfirmExitInteraction
                             .RegisterHandler(
                                 interaction =>
                                 {
                                     // The view model supplies the question text as input; the
                                     // answer Yes becomes true and any other answer becomes false,
                                     // which is returned to the view model as the interaction
                                     // output.
                                     var result = SdMessageBox.Show(interaction.Input, MessageBoxButton.YesNo, Exclamation);
                                     interaction.SetOutput(result == Yes);
                                 }
                             ).DisposeWith(disposables);
                    // @formatter:on - Turn on ReSharper formatter
                }
            );
        }

        public void Close(bool? result)
        {
            // DialogResult becomes the value that ShowDialog returns, which is how the caller
            // tells an accepted dialog from a cancelled one.
            DialogResult = result;
            Close();
        }

        private void PasswordBox_OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            // The type check ignores senders that are not a PasswordBox; the box itself is passed
            // on so the view model can read its password.
            if (sender is PasswordBox passwordBox)
            {
                ViewModel.PasswordChanged(passwordBox);
            }
        }
    }
}
