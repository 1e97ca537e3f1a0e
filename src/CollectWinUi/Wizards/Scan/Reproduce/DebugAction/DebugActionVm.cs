/*
 * Runs the logging actions for one stage of the reproduce wizard: enabling before a reboot,
 * enabling after a reboot, or disabling. On activation it links two DynamicData source lists to
 * the view's collections on the UI thread, collects the stage's actions from the session's
 * products, and then starts RunActions on a background task. RunActions runs each action's
 * matching commands, pushes running and done flags to the UI through the dispatcher, and queues
 * result records into the user database. When it sets IsThreadDone, a main-thread subscription
 * moves the wizard on according to the final status and the stage. CreateActionUis must fill
 * _logActions before the task starts.
 */
using System;
using System.Reactive;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using System.Threading.Tasks;
using ReactiveUI.Fody.Helpers;
using System.Collections.Generic;
using System.Reactive.Linq;
using Database = Diag.Database;
using System.Reactive.Disposables;
using Diag.Collect.LogProd;
using Diag.Database.Models.DalreLin;
using SdLogCmdEnums = Diag.Database.Models.DalreLin.SdLogCmd.Enums;

namespace Diag.Collect.Win.Ui.Wizards.Scan.Reproduce.DebugAction
{
    public class DebugActionVm : Diag.Ui.ViewModel
    {
        /// <summary>
        /// Set once in the constructor; it picks the title, which products, actions and commands
        /// take part, and the next wizard step.
        /// </summary>
        public SdLogCmdEnums.StageType Stage { get; private set; }
        /// <summary>
        /// Starts as Success, or as Error for DoDisable with isError. RunActions sets it to Error
        /// on the first failing command and turns Success into Completed at the end; the
        /// IsThreadDone handler reads it.
        /// </summary>
        SdLogCmdEnums.StatusType _debugStatus;

        /// <summary>
        /// Set to true by the background run when it ends; the handler resets it to false so that a
        /// later true is raised again.
        /// </summary>
        [Reactive] public bool IsThreadDone { get; set; }
        [Reactive] public string Title { get; set; }
        [Reactive] public LogActionUi CurrentDebugActionUi { get; set; }
        /// <summary>
        /// Written from the background thread and copied to CurrentDebugActionUi on the UI thread,
        /// which is the property the view binds to.
        /// </summary>
        [Reactive] public LogActionUi CurrentDebugActionUiOnThread { get; set; }
        [Reactive] public bool IsCurrentActionRunning { get; set; }

        /// <summary>
        /// Filled by CreateActionUis and iterated by RunActions in the same order.
        /// </summary>
        List<LogAction> _logActions = new List<LogAction>();
        ReproduceVm _reproduceVm;
        Diag.UserData _userDb;
        readonly SourceList<LogActionUi> _logActionUis = new SourceList<LogActionUi>();
        public IObservableCollection<LogActionUi> DebugActionUis { get; } = new ObservableCollectionExtended<LogActionUi>();
        /// <summary>
        /// Holds only the commands of the action being run; RunActions clears it at the start of
        /// each action.
        /// </summary>
        readonly SourceList<LogCmdUi> _logCmdUis = new SourceList<LogCmdUi>();
        public IObservableCollection<LogCmdUi> DebugCmdUis { get; } = new ObservableCollectionExtended<LogCmdUi>();

        /// <summary>
        /// isError is used only for DoDisable. For any other stage value, Title stays null and
        /// _debugStatus keeps its enum default.
        /// </summary>
        public DebugActionVm(ReproduceVm reproduceVm, Diag.UserData userData, SdLogCmdEnums.StageType stage, bool isError = false)
        {
            _reproduceVm = reproduceVm;
            _userDb = userData;
            Stage = stage;
            if (Stage == SdLogCmdEnums.StageType.DoPreReboot)
            {

                LogFile.Current.Write($"DebugActionVm Stage is SdLogCmd.Enums.StageType.DoPreReboot and isError: {isError}");
                Title = "Enabling Product Logging Prior to Rebooting";
                _debugStatus = SdLogCmdEnums.StatusType.Success;
            }
            else if (Stage == SdLogCmdEnums.StageType.DoPostReboot)
            {
                LogFile.Current.Write($"DebugActionVm Stage is SdLogCmd.Enums.StageType.DoPostReboot and isError: {isError}");
                Title = "Enabling Product Logging";
                _debugStatus = SdLogCmdEnums.StatusType.Success;
            }
            else if (Stage == SdLogCmdEnums.StageType.DoDisable)
            {
                LogFile.Current.Write($"DebugActionVm Stage is SdLogCmd.Enums.StageType.DoDisable and isError: {isError}");
                Title = "Disabling Product Logging";
                _debugStatus = isError ? SdLogCmdEnums.StatusType.Error : SdLogCmdEnums.StatusType.Success;
            }
        }

        protected override void OnActivated(CompositeDisposable disposables)
        {
            LogFile.Current.Write($"LogSession.Current.LogProducts: {LogSession.Current.LogProducts?.Count}");
            try
            {
                // RunActions edits these source lists from a background thread, so changes are
                // observed on the main scheduler before they reach the bound collections.
                // AutoRefresh re-emits an item when its properties change, and a change set larger
                // than 25 items resets the target collection instead of applying each change.
                _logActionUis.Connect()
                .ObserveOn(RxApp.MainThreadScheduler)
                .AutoRefresh()
                .Bind(DebugActionUis, 25)
                .Subscribe().DisposeWith(disposables);
                _logCmdUis.Connect()
                .ObserveOn(RxApp.MainThreadScheduler)
                .AutoRefresh()
                .Bind(DebugCmdUis, 25)
                .Subscribe().DisposeWith(disposables);
                // Must run before Task.Run, because RunActions reads _logActions as soon as it
                // starts.
                CreateActionUis();
                this.WhenAnyValue(p => p.CurrentDebugActionUiOnThread)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Subscribe(p =>
                {
                    CurrentDebugActionUi = CurrentDebugActionUiOnThread;
                }).DisposeWith(disposables);
                // On success, DoPreReboot goes to the reboot step, stages with the Disable flag go
                // to the next page, and the remaining stages, such as DoPostReboot, go to the
                // running step.
                this.WhenAnyValue(p => p.IsThreadDone)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Subscribe(p =>
                    {
                        if (!p)
                            return;
                        IsThreadDone = false;
                        if (_debugStatus == SdLogCmdEnums.StatusType.Error)
                        {
                            // A failure is routed by stage: enabling stages report an enabling
                            // error, all others a disabling error.
                            if (Stage.HasFlag(SdLogCmdEnums.StageType.Enable))
                                _reproduceVm.EnablingError();
                            else
                                _reproduceVm.DisablingError(ReproduceVm.ErrorType.Disabling);
                        }
                        else if (Stage == SdLogCmdEnums.StageType.DoPreReboot)
                            _reproduceVm.MoveToReboot();
                        else if (Stage.HasFlag(SdLogCmdEnums.StageType.Disable))
                            _reproduceVm.DoNextButton();
                        else
                            _reproduceVm.MoveToRunning();
                    }).DisposeWith(disposables);
                // Runs the commands off the UI thread; progress reaches the view only through the
                // dispatcher and the reactive properties.
                Task.Run(RunActions);
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
                // Errors raised while setting up the bindings are logged and then rethrown to the
                // caller.
                throw;
            }
        }

        /// <summary>
        /// Keeps the products whose IsForStage matches, and within them the actions that match. If
        /// anything throws, including a null LogProducts, the error is logged and the actions
        /// gathered so far are the only ones that RunActions will run.
        /// </summary>
        void CreateActionUis()
        {
            try
            {
                int actionCounter = 0;
                foreach (var logProd in LogSession.Current.LogProducts)
                {
                    if (logProd.IsForStage(Stage))
                    {
                        // For post-reboot stages, each product that takes part is queued as
                        // ProductLogging in the database.
                        if ((Stage & SdLogCmdEnums.StageType.DoPostReboot) == SdLogCmdEnums.StageType.DoPostReboot)
                        {
                            _userDb.DbConfig.Enqueue(new SdProductActionCache(logProd.ProductShortName, SdProductAction.Enums.ActionType.ProductLogging));
                        }
                        foreach (var logAction in logProd.LogActions)
                        {
                            if (logAction.IsForStage(Stage))
                            {
                                _logActions.Add(logAction);
                                logAction.LogActionUi.ResetUi(); // Before these LogActionUis are added to _logActionUis so we don't trigger any bindings
                                _logActionUis.Add(logAction.LogActionUi);
                                actionCounter++;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
                return;
            }
        }

        /// <summary>
        /// With no actions it reports done at once, so the wizard still moves on according to
        /// _debugStatus.
        /// </summary>
        void RunActions()
        {
            if (_logActions == null || _logActions.Count == 0)
            {
                LogFile.Current.Write($"RunActions IsThreadDone set to true as _logActions is null: {_logActions == null}, count: {_logActions?.Count}");
                IsThreadDone = true;
                return;
            }
            // Enabling stages stop after the first failed action, while disabling stages carry on
            // through every action.
            var isUpdateCollectConfig = Stage.HasFlag(SdLogCmdEnums.StageType.Enable);
            var realmObjects = new List<Database.IRealmObjectCache>();
            // Dispatcher.Invoke blocks this thread until the UI thread has applied the change.
            System.Windows.Application.Current.Dispatcher.Invoke(() => IsCurrentActionRunning = true);
            foreach (var action in _logActions)
            {
                var errors = new List<string>();
                _logCmdUis.Clear();
                CurrentDebugActionUiOnThread = action.LogActionUi;
                foreach (var cmd in action.LogCmds)
                {
                    // A command is included only if its LogStage contains every bit of Stage.
                    if ((cmd.LogStage & Stage) == Stage)
                        _logCmdUis.Add(cmd.LogCmdUiInit());
                }
                UpdateDebugActionUi(action.LogActionUi, true, false, false);
                foreach (var cmd in action.LogCmds)
                {
                    if ((cmd.LogStage & Stage) == Stage)
                    {
                        UpdateDebugCmdUi(cmd.LogCmdUi, true, false, false);
                        // Each command gets a fresh status object, which collects its database
                        // records, its write commands and any error.
                        var status = new LogCmdStatus(false, Stage, action, _userDb);
                        try
                        {
                            cmd.LogRun(status);
                            UpdateDebugCmdUi(cmd.LogCmdUi, false, false, true);
                            realmObjects.AddRange(status.RealmObjects);
                            // The first failing command ends this action's command loop, and the
                            // commands after it are not run.
                            if (status.Status == SdLogCmdEnums.StatusType.Error)
                            {
                                _debugStatus = SdLogCmdEnums.StatusType.Error;
                                var err = status.Error.IsNullOrEmpty() ? "Error" : status.Error;
                                errors.Add(err);
                                break;
                            }
                            else if (status.DbWriteCmds.Count > 0)
                                LogSession.Current.DbWrites.AddRange(status.DbWriteCmds);
                        }
                        catch (Exception ex)
                        {
                            LogFile.Current.Write(ex);
                            var err = "Exception: " + ex.Message;
                            _debugStatus = SdLogCmdEnums.StatusType.Error;
                            errors.Add(err);
                            // Records produced before the exception are still kept and queued.
                            realmObjects.AddRange(status.RealmObjects);
                            break;
                        }
                    }
                }
                // The action is shown as run even if a command failed; its failure is recorded in
                // the cache entry below.
                UpdateDebugActionUi(action.LogActionUi, false, false, true);
                var err2 = errors.Count == 0 ? string.Empty : errors.Count > 1 ? $"{errors.Count} errors by commands" : errors[0];
                // One record is made per action. Its status is Completed when err2 is empty, and
                // otherwise Error with err2 as the message.
                realmObjects.Add(new SdLogActionCache
                {
                    DateTimeUtc = DateTimeOffset.Now,
                    Description = action.Description,
                    Id = action.Id,
                    Name = action.Name,
                    ProductShortNameStr = action.ProductShortName.ToString(),
                    StageStr = Stage.ToString(),
                    StatusStr = err2.IsNullOrEmpty() ? SdLogCmdEnums.StatusType.Completed.ToString() : SdLogCmdEnums.StatusType.Error.ToString(),
                    StatusMessage = err2
                });
                // For enabling stages the first failed action ends the run.
                if (isUpdateCollectConfig && _debugStatus == SdLogCmdEnums.StatusType.Error)
                    break;
            }
            // An Error status, including one set at construction, stays Error even if every
            // command succeeds.
            if (_debugStatus == SdLogCmdEnums.StatusType.Success)
                _debugStatus = SdLogCmdEnums.StatusType.Completed;
            // Nothing is queued to the database until all the actions have run, or until the run
            // has stopped early.
            foreach (var realmObject in realmObjects)
            {
                _userDb.DbConfig.Enqueue(realmObject);
            }
            LogFile.Current.Write($"RunActions IsThreadDone set to true");
            // Set from the background thread; the subscription in OnActivated reacts to it on the
            // main scheduler.
            IsThreadDone = true;
        }

        /// <summary>
        /// Applies the three flags on the UI thread and blocks until they are set; any exception,
        /// including a missing Application, is swallowed.
        /// </summary>
        void UpdateDebugCmdUi(LogCmdUi debugCmdUi, bool isRunning, bool hasNotRun, bool hasRun)
        {
            try
            {
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    debugCmdUi.IsRunning = isRunning;
                    debugCmdUi.HasNotRun = hasNotRun;
                    debugCmdUi.HasRun = hasRun;
                });
            }
            catch { }
        }

        /// <summary>
        /// Unlike UpdateDebugCmdUi, exceptions here are not caught and propagate into RunActions.
        /// </summary>
        void UpdateDebugActionUi(LogActionUi debugActionUi, bool isRunning, bool hasNotRun, bool hasRun)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                debugActionUi.IsRunning = isRunning;
                debugActionUi.HasNotRun = hasNotRun;
                debugActionUi.HasRun = hasRun;
            });
        }
    }
}
