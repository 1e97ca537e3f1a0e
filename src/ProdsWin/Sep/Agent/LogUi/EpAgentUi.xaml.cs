/*
 * Shows the endpoint agent log settings held by EpAgentUiVm in a WPF dialog, and passes itself to
 * the view model so the view model can close it through IClose. All bindings are created only when
 * the window activates, and each one is disposed when it deactivates. Buttons get commands through
 * one-way bindings. Checkboxes, list selections, size fields and text use two-way bindings to
 * EpAgentUiState, so edits flow back to the view model. Several option panels are shown or hidden
 * from boolean state values.
 */
using System.Windows;
using System.Reactive.Disposables;
using ReactiveUI;
using Diag.Ui.Dialogs;

namespace Diag.Collect.Products.Win.Sep.Agent.LogUi {
  public partial class EpAgentUi: ReactiveWindow<EpAgentUiVm>, IClose {

    public EpAgentUi() {
      InitializeComponent();
      // The main window becomes the owner, so this dialog stays above it in the application.
      Owner = Application.Current.MainWindow;
      Title = Properties.Current.ToolName;
      // The view model is set before activation, so the bindings in WhenActivated have a source
      // when they run.
      ViewModel = new EpAgentUiVm(this);
      // This callback runs on each activation, and DisposeWith removes every binding on
      // deactivation. Without that, repeated activations would stack duplicate bindings.
      this.WhenActivated(disposables => {

        // actions
        this.OneWayBind(ViewModel, vm => vm.DisableCmd, v => v.disableButton.Command).DisposeWith(disposables);
        this.OneWayBind(ViewModel, vm => vm.StandardCmd, v => v.standardButton.Command).DisposeWith(disposables);
        this.OneWayBind(ViewModel, vm => vm.WppRebootCmd, v => v.wppRebootButton.Command).DisposeWith(disposables);
        this.OneWayBind(ViewModel, vm => vm.CommunicationsCmd, v => v.communicationButton.Command).DisposeWith(disposables);
        this.OneWayBind(ViewModel, vm => vm.AlsWppCmd, v => v.AlsWppButton.Command).DisposeWith(disposables);

        // state
        this.OneWayBind(ViewModel, vm => vm.ProductTitle, v => v.productTitle.Text).DisposeWith(disposables);

        // ETW Configuration
        this.OneWayBind(ViewModel, vm => vm.EtwVm, v => v.etw.EtwVm).DisposeWith(disposables);
        // The ETW child control receives both its own view model and the current trace state.
        this.OneWayBind(ViewModel, vm => vm.EpAgentUiState.EtwTrace, v => v.etw.EtwTrace).DisposeWith(disposables);

        // SMC Trace Logging
        this.Bind(ViewModel, vm => vm.EpAgentUiState.IsSmcLogging, v => v.smcLogging.IsChecked).DisposeWith(disposables);
        // The converter turns the logging flag into panel visibility, so the trace options appear
        // only while SMC trace logging is checked.
        this.OneWayBind(ViewModel, vm => vm.EpAgentUiState.IsSmcLogging, v => v.smcLogOptions.Visibility,
          vmToViewConverterOverride: new BooleanToVisibilityTypeConverter()).DisposeWith(disposables);
        // The combo box items are bound one way. The two-way SelectedIndex binding that follows is
        // a position in this list.
        this.OneWayBind(ViewModel, vm => vm.EpAgentUiState.SmcDebugLevel, v => v.smcDebugLevel.ItemsSource).DisposeWith(disposables);
        this.Bind(ViewModel, vm => vm.EpAgentUiState.SmcDebugLevelIndex, v => v.smcDebugLevel.SelectedIndex).DisposeWith(disposables);
        this.OneWayBind(ViewModel, vm => vm.EpAgentUiState.SmcLogLevel, v => v.smcLogLevel.ItemsSource).DisposeWith(disposables);
        this.Bind(ViewModel, vm => vm.EpAgentUiState.SmcLogLevelIndex, v => v.smcLogLevel.SelectedIndex).DisposeWith(disposables);
        // The size is held in kilobytes as an unsigned value through the control's UIntValue
        // property.
        this.Bind(ViewModel, vm => vm.EpAgentUiState.SmcLogFileSizeKb, v => v.smcLogFileSizeKb.UIntValue).DisposeWith(disposables);

        // SMC Sylink Logging
        this.OneWayBind(ViewModel, vm => vm.EpAgentUiState.IsSmcSylinkVisible, v => v.smcSylink.Visibility,
          vmToViewConverterOverride: new BooleanToVisibilityTypeConverter()).DisposeWith(disposables);
        this.Bind(ViewModel, vm => vm.EpAgentUiState.IsSmcSylinkLogging, v => v.smcSylink.IsChecked).DisposeWith(disposables);
        // The Inverse hint makes the COM section visible exactly when the Sylink section is not,
        // so the two sections alternate.
        this.Bind(ViewModel, vm => vm.EpAgentUiState.IsSmcSylinkVisible, v => v.smcCom.Visibility,
          conversionHint: BooleanToVisibilityHint.Inverse).DisposeWith(disposables);

        // SMC COM Logging
        this.Bind(ViewModel, vm => vm.EpAgentUiState.IsSmcComLogging, v => v.smcComLogging.IsChecked).DisposeWith(disposables);
        // No converter override is given here, so the bool-to-Visibility conversion comes from the
        // converter ReactiveUI has registered.
        this.OneWayBind(ViewModel, vm => vm.EpAgentUiState.IsSmcComLogging, v => v.smcComLoggingOptions.Visibility).DisposeWith(disposables);
        this.OneWayBind(ViewModel, vm => vm.EpAgentUiState.SmcComLogLevel, v => v.smcComLogLevel.ItemsSource).DisposeWith(disposables);
        this.Bind(ViewModel, vm => vm.EpAgentUiState.SmcComLogLevelIndex, v => v.smcComLogLevel.SelectedIndex).DisposeWith(disposables);
        this.Bind(ViewModel, vm => vm.EpAgentUiState.SmcComLogFileSizeMb, v => v.smcComLogFileSizeMb.UIntValue).DisposeWith(disposables);

        // SMC TSE Logging
        this.Bind(ViewModel, vm => vm.EpAgentUiState.IsSmcTseLogging, v => v.smcTseLogging.IsChecked).DisposeWith(disposables);

        // SMC EAP Logging
        this.Bind(ViewModel, vm => vm.EpAgentUiState.IsSmcEapLogging, v => v.smcEapLogging.IsChecked).DisposeWith(disposables);

        // Agent Logging
        this.Bind(ViewModel, vm => vm.EpAgentUiState.IsAgentLogging, v => v.agentLogging.IsChecked).DisposeWith(disposables);
        this.OneWayBind(ViewModel, vm => vm.EpAgentUiState.IsAgentLogging, v => v.agentLogOptions.Visibility).DisposeWith(disposables);
        // The agent log level choice is a list with a two-way index, plus a text box whose
        // read-only and enabled states are also driven by the state object.
        this.OneWayBind(ViewModel, vm => vm.EpAgentUiState.AgentLogLevels, v => v.agentLogLevelIndex.ItemsSource).DisposeWith(disposables);
        this.Bind(ViewModel, vm => vm.EpAgentUiState.AgentLogLevelIndex, v => v.agentLogLevelIndex.SelectedIndex).DisposeWith(disposables);
        this.Bind(ViewModel, vm => vm.EpAgentUiState.AgentLogLevel, v => v.agentLogLevel.Text).DisposeWith(disposables);
        this.Bind(ViewModel, vm => vm.EpAgentUiState.IsAgentLogLevelReadOnly, v => v.agentLogLevel.IsReadOnly).DisposeWith(disposables);
        this.Bind(ViewModel, vm => vm.EpAgentUiState.IsAgentLogLevelEnabled, v => v.agentLogLevel.IsEnabled).DisposeWith(disposables);

        // Network Trace (NT)
        this.Bind(ViewModel, vm => vm.EpAgentUiState.IsNtrLogging, v => v.ntrLogging.IsChecked).DisposeWith(disposables);
        // The network trace checkbox can be used only while the installed flag is true.
        this.Bind(ViewModel, vm => vm.EpAgentUiState.IsNtrLoggingInstalled, v => v.ntrLogging.IsEnabled).DisposeWith(disposables);

        // actions
        this.OneWayBind(ViewModel, vm => vm.OkCmd, v => v.okButton.Command).DisposeWith(disposables);
      });
    }

    /// <summary>
    /// Implements IClose for the view model. It stores the result for the caller of ShowDialog and
    /// then closes the window. WPF throws when DialogResult is set on a window that was not shown
    /// as a dialog.
    /// </summary>
    public void Close(bool? result) {
      DialogResult = result;
      Close();
    }
  }
}
