/*
 * Runs the reproduce step, which turns product logging on, lets the user reproduce the issue, and
 * turns logging off again. OnActivated either picks a starting DebugActionVm stage (pre-reboot or
 * post-reboot) or fails at once. The public MoveToReboot, MoveToRunning and MoveToDisabling
 * methods then change stages by replacing the child ViewModel. The Next and Cancel handlers and
 * DoNextButton share the private flags, and DoNextButton records the scan's final status and sets
 * IsDone. The timer options come from InitTimerOptions or, after a reboot, from the reboot file.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ReactiveUI.Fody.Helpers;
using Diag.Ui;
using Diag.Collect.Win.Ui.Wizards.Scan.Reproduce.DebugAction;
using Diag.Collect.Win.Ui.Wizards.Scan.Reproduce.DebugRunning;
using Diag.Database.Models.DalreLin;
using static Diag.Database.Models.DalreLin.SdLogCmd;
using static Diag.Database.Models.DalreLin.SdLogCmd.Enums;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using static Diag.Archive.Sdz3File;
using Diag.CmdLineCommands;
using Diag.Collect.LogProd;
using Diag.Collect.Win.Lib;
using Diag.Database;
using StatusType = Diag.Database.Models.DalreLin.SdScan.Enums.StatusType;
using Diag.Lib;
using Diag.Ui.Dialogs;

namespace Diag.Collect.Win.Ui.Wizards.Scan.Reproduce;

[SuppressMessage("ReSharper", "CheckNamespace")]
public class ReproduceVm : WizardViewModel {
    public enum ErrorType {
        Creating,
        Disabling,
        Enabling
    }

    /// <summary>
    /// This is written into the reboot file and handed to DebugRunningVm; after a reboot it is
    /// replaced by the value read from the file.
    /// </summary>
    private TimerOptions _timerOptions;
    private Diag.Properties _properties;
    private UserData _userData;


    /// <summary>
    /// While this is true, Next asks for confirmation and then disables logging instead of
    /// finishing; MoveToDisabling clears it.
    /// </summary>
    private bool _isEnabled;
    private bool _isWaitingOnDone;
    /// <summary>
    /// On the cancel path, this skips the confirmation in OnNextButtonPressed and makes
    /// DoNextButton record Stopped.
    /// </summary>
    private bool _isOnCancel;
    /// <summary>
    /// After a failure, this makes Cancel end the step at once, makes DoNextButton record Error,
    /// and is passed to the disabling stage.
    /// </summary>
    private bool _isOnError;

    /// <summary>
    /// ScanOptionsVm uses this title to find this step among the wizard steps.
    /// </summary>
    public const string StepTitleId = "Reproduce Issue";

    /// <summary>
    /// The Reproduce view binds to this, so every assignment swaps the displayed stage.
    /// </summary>
    [Reactive]
    public ViewModel ViewModel { get; set; }

    public ReproduceVm(WizardVm wizardVm, Diag.Properties properties) : base(wizardVm) {
        _properties = properties;
        _userData = _properties.UserData;
    }

    /// <summary>
    /// ScanOptionsVm.OnNextButton calls this before this step is activated.
    /// </summary>
    public void InitTimerOptions(TimerOptions timerOptions) {
        _timerOptions = timerOptions;
    }
    
    #region View Show Overrides
    protected override void OnActivated(CompositeDisposable disposables) {
        try {
            // On a repeat activation, this returns early so the current stage keeps running.
            if (HasBeenActivated) return;
            // The queues are opened for writing before the scan log starts and before LogActionUis
            // enqueues any rows.
            _userData.EnableQueues(ModeType.Write);

            _isOnCancel = false;
            Diag.Collect.Scan.Current.StartLog();

            // All wizard buttons are hidden; they come back only through MoveToRunning or
            // DoNextButton.
            WizardVm.BackButton.IsVisible = false;
            WizardVm.NextButton.IsVisible = false;
            WizardVm.NextButton.IsEnabled = false;
            WizardVm.CancelButton.IsVisible = false;

            // After the reboot, state comes from the JSON file rather than from ScanOptions. A
            // missing file throws, and the step ends with a creating error.
            if (_userData.IsReboot) {
                // There is state values from the Json file stored before the reboot
                RebootData rebootData = RebootData.Read(_userData);
                // The session is rebuilt from the products saved before the reboot, so the later
                // disabling stage works on the same products.
                LogSession.Current.InitAfterReboot(rebootData.LogProducts);
                _timerOptions = rebootData.TimerOptions;
                _isEnabled = true;
                ViewModel = new DebugActionVm(this, _userData, StageType.DoPostReboot);
            } else {
                // When IsInit is false, no logging stage runs; each action gets a failed Init row,
                // and the step ends as an error.
                if (LogSession.Current.IsInit(_userData)) {
                    // Products that need a reboot start at the pre-reboot stage; otherwise the
                    // post-reboot stage runs directly without a reboot.
                    if (LogSession.Current.IsRebootStageNeeded) {
                        // This must be set before the reboot data is written.
                        SdRebooter.SetRebootDependentOperation();
                        _isEnabled = true;
                        ViewModel = new DebugActionVm(this, _userData, StageType.DoPreReboot);
                    } else {
                        _isEnabled = true;
                        ViewModel = new DebugActionVm(this, _userData, StageType.DoPostReboot);
                    }
                } else {
                    LogActionUis();
                    DisablingError(ErrorType.Creating);
                }
            }
        }
        catch (Exception e) {
            // Any exception during setup, including a failed read of the reboot file, is logged
            // and ends the step as an error.
            LogFile.Current.Write(e);
            DisablingError(ErrorType.Creating);
        }
    }

    /// <summary>
    /// For example, if the user presses Next while logging runs and answers Yes, MoveToDisabling is
    /// called; answering No leaves logging running on the same stage.
    /// </summary>
    public override void OnNextButtonPressed() {
        // When logging is not enabled, finish the step.
        if (!_isEnabled) {
            DoNextButton();
            return;
        }

        // Not enabling or disabling
        if (!_isOnCancel) {
            var message =
                "Have you finished reproducing the issue you are troubleshooting?" + Diag.Lib.Os.CrLf +
                Diag.Lib.Os.CrLf + "If you click \"Yes\", the product logging will be disabled and the data will be collected.";

            // The countdown is paused while the modal question is open and resumed after it
            // closes.
            CountDownTimer(true);
            var result = SdMessageBox.Show(message, MessageBoxButton.YesNo);
            CountDownTimer(false);

            if (result != MessageBoxResult.Yes) {
                return;
            }
        }

        MoveToDisabling();
    }

    /// <summary>
    /// This does something only while the running stage is shown; in other stages there is no timer
    /// and the call does nothing.
    /// </summary>
    private void CountDownTimer(bool isPaused) {
        if (ViewModel is DebugRunningVm debugRunning) {
            debugRunning.CountDownTimer(isPaused);
        }
    }

    /// <summary>
    /// After an error, Cancel sets IsDone without asking.
    /// </summary>
    public override void OnCancelButtonPressed() {
        if (_isOnError) {
            IsDone = true;
            return;
        }

        var message = "Are you sure you want to cancel the scan?" + Diag.Lib.Os.CrLf + Diag.Lib.Os.CrLf +
                      "If you click \"Yes\", the product logging will be disabled.";

        CountDownTimer(true);
        var result = SdMessageBox.Show(message, MessageBoxButton.YesNo);
        CountDownTimer(false);

        // The wizard stays on this step, and its end is no longer read as a cancel.
        if (result != MessageBoxResult.Yes) {
            WizardVm._isDoneCancelButton = false;
            return;
        }

        // With _isOnCancel set, OnNextButtonPressed skips its question. If logging is not enabled,
        // it goes straight to DoNextButton, which records Stopped.
        _isOnCancel = true;
        _isWaitingOnDone = true;
        OnNextButtonPressed();
    }


    /// <summary>
    /// Shows Next and Cancel again, records the scan's final status, and ends the step. Stopped and
    /// Error are also written to DbConfig, while Completed only stops the log.
    /// </summary>
    public void DoNextButton() {
        WizardVm.NextButton.IsVisible = true;
        WizardVm.NextButton.IsEnabled = true;
        WizardVm.CancelButton.IsVisible = true;

        // Cancel takes precedence over error here; DisablingError clears _isOnCancel so that its
        // path records Error.
        if (_isOnCancel) {
            Diag.Collect.Scan.Current.UpdateDescription("Canceled during debug logging");
            Diag.Collect.Scan.Current.StopLog(StatusType.Stopped);
            Diag.Collect.Scan.Current.Write(_userData.DbConfig);
        }
        else {
            if (_isOnError) {
                Diag.Collect.Scan.Current.UpdateDescription("Error during debug logging");
                Diag.Collect.Scan.Current.StopLog(StatusType.Error);
                Diag.Collect.Scan.Current.Write(_userData.DbConfig);
            }
            else {
                Diag.Collect.Scan.Current.StopLog(StatusType.Completed);
            }
        }

        IsDone = true;
    }

    #endregion View Show Overrides

    #region User Next Actions

    // Writes the json data, prepares a reboot cmd line and reboots the system
    public void MoveToReboot() {
        // The state is written before DoReboot, so that OnActivated can read it back after the
        // restart.
        var rebootData = new RebootData(_timerOptions, LogSession.Current.LogProducts);
        rebootData.Write(_userData);

        // If DoReboot returns false, the app stays on the current stage and only writes a log
        // line.
        if (SdRebooter.DoReboot(_properties, CmdLineSdReboot.StateType.ProdLogging)) {
            LogFile.Current.Write("Enabling preboot done, reboot");
            
            // Wait for all the queue items to be written to the database before shutting down.
            Diag.Properties.Current.UserData.FlushQueues();
            
            // Shutdown is called only after the queues have been flushed.
            Application.Current.Shutdown();
        }
        else {
            LogFile.Current.Write("SdRebooter.DoReboot() was false, continuing");
        }
    }

    /// <summary>
    /// This shows Next and Cancel so the user can end the reproduction, and starts the countdown
    /// view with the chosen timer options.
    /// </summary>
    public void MoveToRunning() {
        WizardVm.NextButton.IsVisible = true;
        WizardVm.NextButton.IsEnabled = true;
        WizardVm.CancelButton.IsVisible = true;
        ViewModel = new DebugRunningVm(this, _timerOptions);
    }

    /// <summary>
    /// This can be reached from Next, from Cancel, and from EnablingError.
    /// </summary>
    public void MoveToDisabling() {
        _isEnabled = false;
        // Disable the Next button so the user cannot stop the debug logging.
        WizardVm.NextButton.IsVisible = false;
        WizardVm.NextButton.IsEnabled = false;
        WizardVm.CancelButton.IsVisible = false;
        // The running timer is stopped before its view model is replaced.
        if (ViewModel is DebugRunningVm debugRunning) {
            debugRunning.Stop();
        }

        // The disabling stage receives the error flag, so it knows whether it runs after a
        // failure.
        ViewModel = new DebugActionVm(this, _userData, StageType.DoDisable, _isOnError);
    }

    /// <summary>
    /// An enabling failure still goes through disabling, so anything already enabled is turned off,
    /// and the final status is Error.
    /// </summary>
    public void EnablingError() {
        _isOnError = true;
        MoveToDisabling();
    }

    /// <summary>
    /// Clearing _isOnCancel makes DoNextButton record Error rather than Stopped.
    /// </summary>
    public void DisablingError(ErrorType error) {
        _isOnError = true;
        _isOnCancel = false;
        DoNextButton();
    }

    #endregion

    /// <summary>
    /// Records a failed Init status for every action of every session product. Each action gets its
    /// LogCmdStatus objects and one SdLogActionCache row, and the rows are gathered first and then
    /// enqueued.
    /// </summary>
    private void LogActionUis() {
        List<IRealmObjectCache> logCmdStatusItems = new List<IRealmObjectCache>();
        foreach (var logProduct in LogSession.Current.LogProducts) {
            foreach (var logAction in logProduct.LogActions) {
                var logCmdStatus = new LogCmdStatus(false, StageType.Init, logAction, _userData);
                logAction.CreateLogAfterInitError(logCmdStatus);

                logCmdStatusItems.AddRange(logCmdStatus.RealmObjects);

                var logAct = new SdLogActionCache {
                    DateTimeUtc = DateTimeOffset.Now,
                    Description = logAction.Description,
                    Id = logAction.Id,
                    Name = logAction.Name,
                    ProductShortNameStr = logAction.ProductShortName.ToString(),
                    StageStr = StageType.Init.ToString(),
                    StatusStr = logCmdStatus.Status.ToString(),
                    StatusMessage = logCmdStatus.Error,
                };
                // The action row is added after that action's status objects, so each action's
                // items stay together in the queue.
                logCmdStatusItems.Add(logAct);
            }
        }

        // Write our LogCmdStatus items to the Log* tables and the finish LogUi.
        foreach (var logCmdStatusItem in logCmdStatusItems) {
            ((IDbQueue)_userData.DbConfig).Enqueue(logCmdStatusItem);
        }
    }
}
