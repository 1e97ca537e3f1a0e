/*
 * Code-behind for the scan options view. Once the view is activated, it binds the timer choice,
 * the slider, the logging checkbox and the optional command list to ScanOptionsVm. Two-way
 * bindings let user input flow back to the view model. One-way bindings drive visibility and
 * enabled state, and all of them are disposed when the view deactivates.
 */
using System.Reactive.Disposables;
using System.Windows;
using ReactiveUI;

namespace Diag.Collect.Win.Ui.Wizards.Scan.ScanOptions;

public partial class ScanOptions : ReactiveUserControl<ScanOptionsVm> 
{
    public ScanOptions()
    {
        InitializeComponent();
        this.WhenActivated(disposables =>
        {
            // The timer option block and the optional commands panel are shown or hidden through a
            // boolean-to-visibility converter.
            this.OneWayBind(ViewModel, vm => vm.TimerOptions.IsVisible,  v => v.debugTimerOption.Visibility, null, new ReactiveUI.BooleanToVisibilityTypeConverter())
                .DisposeWith(disposables);
            this.Bind(ViewModel, vm => vm.TimerOptions.IsUntilCanceled, v => v.cancelRadioButton.IsChecked)
                .DisposeWith(disposables);
            // Each radio button's content is enabled only while its own radio button's value in
            // the view model is true.
            this.OneWayBind(ViewModel, vm => vm.TimerOptions.IsUntilCanceled, v => v.cancelRadioButtonContent.IsEnabled)
                .DisposeWith(disposables);
            this.Bind(ViewModel, vm => vm.TimerOptions.IsUntilTimer, v => v.timerRadioButton.IsChecked)
                .DisposeWith(disposables);
            this.OneWayBind(ViewModel, vm => vm.TimerOptions.IsUntilTimer, v => v.timerRadioButtonContent.IsEnabled)
                .DisposeWith(disposables);
            this.Bind(ViewModel, vm => vm.TimerOptions.UntilTimer, v => v.timerValue.Text)
                .DisposeWith(disposables);
            // The slider's upper bound comes from MaxUiProcessors, while its position is bound
            // both ways to Value.
            this.OneWayBind(ViewModel, vm => vm.MaxUiProcessors, v => v.slider.Maximum)
                .DisposeWith(disposables);
            this.Bind(ViewModel, vm => vm.Value, v => v.slider.Value)
                .DisposeWith(disposables);
            this.Bind(ViewModel, vm => vm.IsLogging, v => v.loggingCheckBox.IsChecked)
                .DisposeWith(disposables);
            this.OneWayBind(ViewModel, vm => vm.IsOptionalCmdsDisplayed,  v => v.optionalCmdsDockPanel.Visibility, null, new ReactiveUI.BooleanToVisibilityTypeConverter())
                .DisposeWith(disposables);
            this.OneWayBind(ViewModel, vm => vm.OptionalCmds, v=>v.optionalCmdsItemsControl.ItemsSource)
                .DisposeWith(disposables);
        });
    }
    
    #region Event Handling
    /// <summary>
    /// Writes the reported new value back into the slider's Value.
    /// </summary>
    private void Slider_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
    {
        slider.Value = e.NewValue;
    }
    #endregion
}
