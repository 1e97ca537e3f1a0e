/*
 * The scan options step runs before the reproduce step. On activation, it sets the processor
 * slider's range and default, shows the timer options when a reproduce step exists, and applies
 * the sd-optional switches. It advances on its own when resuming after a product-logging reboot or
 * when sd-skip names ScanView. On Next, it starts the scan, stores the thread count, and passes
 * its own TimerOptions object to ReproduceVm.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ReactiveUI;
using Diag.CmdLineCommands;
using Diag.Collect.Lib;
using Diag.Collect.Win.Ui.Wizards.ForSupportWizard;
using Diag.Collect;
using Diag.Collect.Win.Ui.Wizards.Scan.Reproduce;
using ReactiveUI.Fody.Helpers;
using Diag.Lib;

namespace Diag.Collect.Win.Ui.Wizards.Scan.ScanOptions;

public class ScanOptionsVm : WizardViewModel {
    private ForSupportWizardDto _forSupportWizardDto;
    private readonly UserData _userData;
    private readonly Diag.Properties _properties;

    public const string StepTitleId = "Scan Options";
    [Reactive]
    public TimerOptions TimerOptions { get; set; }
    [Reactive]
    public int MaxUiProcessors { get; set; }
    [Reactive]
    public bool IsOptionalCmdsDisplayed { get; set; }

    /// <summary>
    /// Each instance gets a new list, but it holds the same OptionalCmd objects as the static list.
    /// Checks set by SetOptionalCmdState therefore appear here and are shared by every instance.
    /// </summary>
    public List<OptionalCmd> OptionalCmds { get; } =
        new(_optionalCmds);

    private static List<OptionalCmd> _optionalCmds = new() {
        new OptionalCmd(true, CmdLineSdOptional.CommandType.GroupPolicy, "Group Policy",
            "Diag.Collect.Win.Api.GroupPolicy"),
    };

    /// <summary>
    /// This is the processor count chosen on the slider.
    /// </summary>
    [Reactive]
    public int Value { get; set; }

    [Reactive]
    public bool IsLogging { get; set; }


    public ScanOptionsVm(WizardVm wizardVm, ForSupportWizardDto forSupportWizardDto, UserData userData, Diag.Properties properties, bool isOptionalCmdsDisplayed) :
        base(wizardVm) {
        _forSupportWizardDto = forSupportWizardDto;
        TimerOptions = new TimerOptions();
        // The logging switch starts out matching whether the log file is currently being written.
        IsLogging = LogFile.Current.IsWriting;
        _userData = userData;
        _properties = properties;
        IsOptionalCmdsDisplayed = isOptionalCmdsDisplayed;
    }

    public override void OnNextButton() {
        Diag.Collect.Scan.Current.StartScan();
        LogFile.Current.IsWriting = IsLogging;

        // With SdProcessor.Max 8 and Value 3, the target is 4 and the max is 8. With Max 2 and
        // Value 1, the target is 1 and the max is 2. With Max 8 and Value 10, both become 11.
        int targetValue = SdProcessor.Max < 3 ? Value : Value + 1;
        int maxValue = targetValue < SdProcessor.Max ? SdProcessor.Max : targetValue;
        _forSupportWizardDto.ScanUserOptions.ConcurrentThreads.Set(targetValue, maxValue);

        // If there is no reproduce step, the lookup yields null and the timer options are not
        // passed on.
        var reproduceVm = WizardVm.WizSteps.Items.FirstOrDefault(p => p.StepTitle == ReproduceVm.StepTitleId
        )?.WizardViewModel as ReproduceVm;
        reproduceVm?.InitTimerOptions(TimerOptions);
    }


    #region View Show Overrides

    protected override void OnActivated(CompositeDisposable disposables) {
        WizardVm.BackButton.IsVisible = true;
        WizardVm.NextButton.IsEnabled = true;
        WizardVm.NextButton.IsVisible = true;
        WizardVm.CancelButton.IsVisible = true;

        // With a Count of 8, MaxUiProcessors becomes Max - 1 and Value becomes 8 / 2 - 1 = 3. With
        // a Count of 2 or fewer, both are 1.
        int maxProc = SdProcessor.Count;
        if (maxProc <= 2) {
            MaxUiProcessors = 1;
            Value = 1;
        }
        else {
            MaxUiProcessors = SdProcessor.Max - 1;
            Value = maxProc / 2 - 1;
        }

        // Set to visible the timer options specifying until the user presses cancel or until a designated time.
        if (WizardVm.WizSteps.Items.FirstOrDefault(p => p.StepTitle == ReproduceVm.StepTitleId) != null) {
            TimerOptions.IsVisible = true;
        }

        SetOptionalCmdState();
        
        // Use cmd-line options to do next button
        CmdLineSdSkip? cmdLineSdSkip = _properties.CmdLine.FindCommand<CmdLineSdSkip>("sd-skip");
        // This is true only when sd-skip is present and includes the ScanView option under the
        // OrgSupport check.
        bool optionScanView = (cmdLineSdSkip?.IsPresent == true) && 
                                 (cmdLineSdSkip?.IsOptionPresent(CmdLineSdSkip.OptionType.ScanView, CmdLineSdSkip.CheckType.OrgSupport) == true);

        // Running the Next command here passes this step without user input.
        if (_userData.RebootState == CmdLineSdReboot.StateType.ProdLogging || optionScanView) {
            WizardVm.NextButton.Command.Execute(null);
        }
    }

    #endregion View Show Overrides

    // Returns the value of processors in use, capped at the maximum
    public double GetCpuValue(double eNewValue) {
        // With fewer than 3 processors, use 1
        if (MaxUiProcessors < 3)
            return 1;

        //if not use this for the slider control
        return (int)eNewValue < MaxUiProcessors ? eNewValue : MaxUiProcessors;
    }

    /// <summary>
    /// Applies the sd-optional Run/NotRun lists to each optional command. Run wins when both are
    /// given, and commands named by neither keep their default.
    /// </summary>
    private void SetOptionalCmdState() {
        var sdOptional = _properties.CmdLine.FindCommand<CmdLineSdOptional>("sd-optional");
        if (sdOptional is null || !sdOptional.IsPresent) return;

        // Run is checked first, so a command named in both lists ends up checked.
        foreach (var optionalCmd in _optionalCmds) {
            if (sdOptional.IsCommandPresent(CmdLineSdOptional.OptionalType.Run, optionalCmd.CommandType)) {
                optionalCmd.IsChecked = true;
            }
            else if (sdOptional.IsCommandPresent(CmdLineSdOptional.OptionalType.NotRun, optionalCmd.CommandType)) {
                optionalCmd.IsChecked = false;
            }
        }
    }
}
