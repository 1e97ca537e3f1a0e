/*
 * Defines the base for a single log command and the status objects passed through a run. LogRun
 * builds an SdLogCmdCache record named after the action and the command, and lets the subclass
 * fill it in OnLogRun. It then appends the stage and status to the command's own history and adds
 * the record to the shared LogCmdStatus, where the caller collects it. LogCmdStatus carries one
 * action's identity, stage, outcome and collected records. TestLogCmd is a command whose run does
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Lib;

namespace Diag.Collect.LogProd
{
    [SdJsonDerivedType(typeof(TestLogCmd), "Diag.Collect.LogProd.TestLogCmd", typeof(ILogCmd))] // Support derived classes
    public class TestLogCmd : LogCmd, IHasSdJsonDerivedType
    {
        public override string LogCmdName => nameof(TestLogCmd);

        /// <summary>
        /// The record and status are left untouched, so LogRun stores whatever status the caller
        /// set before the run.
        /// </summary>
        protected override void OnLogRun(LogCmdStatus cmdStatus, SdLogCmdCache sdLogCmd)
        {
        }
    }

    public abstract class LogCmd : ILogCmd
    {
        /// <summary>
        /// This counter is separate from the one in LogAction, so a command id can equal an action
        /// id.
        /// </summary>
        static volatile int _id;
        public int LogId { get; set; }
        public SdLogCmd.Enums.StageType LogStage { get; set; }
        public virtual bool IsRebootStageNeeded => false;
        /// <summary>
        /// One entry is appended per LogRun call, so a command run in several stages keeps each
        /// stage's outcome in run order.
        /// </summary>
        public List<LogCmdStageStatus> LogStatus { get; } = new List<LogCmdStageStatus>();
        public string LogPurpose { get; set; }
        public abstract string LogCmdName { get; }
        public ILogCmd LogCmdForErrorCheck { get; set; }
        public LogCmdUi LogCmdUi { get; protected set; }

        protected LogCmd()
        {
            LogId = NextId;
        }

        /// <summary>
        /// Counts Error alone, as IsError does: a run that ended ErrorContinue (PassWithErrors) went ahead.
        /// </summary>
        public bool LogHasErrors => LogStatus.Exists(p =>
            p.Status == SdLogCmd.Enums.StatusType.Error);


        /// <summary>
        /// Each read increments the shared counter, so reading NextId twice uses up two ids.
        /// </summary>
        public static int NextId => Interlocked.Increment(ref _id);

        protected LogCmd(SdLogCmd.Enums.StageType stage, string purpose) : this()
        {
            LogStage = stage;
            LogPurpose = purpose;
        }

        public void LogRun(LogCmdStatus cmdStatus)
        {
            // The record name joins the action and command names; action "Net" with TestLogCmd
            // gives "Net.TestLogCmd".
            var sdLogCmd = CreateSdLogCmd(cmdStatus);
            sdLogCmd.Purpose = LogPurpose;
            OnLogRun(cmdStatus, sdLogCmd);
            // This runs after OnLogRun, so the status and error that the subclass wrote into
            // cmdStatus are the ones recorded.
            SetStatus(cmdStatus, sdLogCmd);
        }

        protected abstract void OnLogRun(LogCmdStatus cmdStatus, SdLogCmdCache sdLogCmd);

        protected SdLogCmdCache CreateSdLogCmd(LogCmdStatus cmdStatus)
        {
            return new SdLogCmdCache(LogId,
                $"{cmdStatus.LogActionName}.{LogCmdName}", cmdStatus.LogActionName,
                cmdStatus.LogActionId,
                cmdStatus.Stage)
            {
                DateTimeUtc = (DateTimeOffset)DateTime.Now
            };
        }

        protected bool IsError()
        {
            // An empty history means the command has not run yet, and that counts as no error.
            if (LogStatus.Count == 0) return false;

            return LogStatus.TrueForAny(p => p.Status == SdLogCmd.Enums.StatusType.Error);
        }

        protected void SetStatus(LogCmdStatus cmdStatus, SdLogCmdCache status)
        {
            LogStatus.Add(new LogCmdStageStatus(cmdStatus.Stage, cmdStatus.Status));
            status.StatusStr = cmdStatus.Status.ToString();
            status.Output = cmdStatus.Error;

            // The record joins cmdStatus.RealmObjects, which gathers the records of every command
            // run with the same status object.
            cmdStatus.RealmObjects.Add(status);
        }

        public virtual LogCmdUi LogCmdUiInit()
        {
            LogCmdUi = new LogCmdUi(LogPurpose);
            return LogCmdUi;
        }

        /// <summary>
        /// The default does nothing. LogAction.CreateLogAfterInitError calls this on every command,
        /// so a subclass overrides it to log an init failure.
        /// </summary>
        public virtual void LogCmdCreateLog(LogCmdStatus cmdStatus)
        {
        }
    }

    public class LogCmdStageStatus
    {
        public SdLogCmd.Enums.StageType Stage { get; set; }
        public SdLogCmd.Enums.StatusType Status { get; set; }

        public LogCmdStageStatus()
        {
        }

        public LogCmdStageStatus(SdLogCmd.Enums.StageType stage, SdLogCmd.Enums.StatusType status)
        {
            Stage = stage;
            Status = status;
        }
    }

    public class LogCmdStatus
    {
        public UserData UserData { get; set; }
        public string LogActionName { get; set; }
        public int LogActionId { get; set; }
        public bool IsSilent { get; set; }
        public ProductName.ProductShortName ProductShortName { get; set; }
        /// <summary>
        /// This reads through UserData, so it throws a NullReferenceException when UserData is
        /// unset, as it is after the parameterless constructor.
        /// </summary>
        public string ProductTitle => UserData.ProductName.GetProductTitle(ProductShortName);
        public SdLogCmd.Enums.StageType Stage { get; set; }
        public SdLogCmd.Enums.StatusType Status { get; set; }
        public string Error { get; set; }
        public List<IRealmObjectCache> RealmObjects { get; } = new List<IRealmObjectCache>();
        public List<Script.DbWriteCmd> DbWriteCmds { get; } = new List<Script.DbWriteCmd>();

        public LogCmdStatus()
        {
        }

        /// <summary>
        /// The action's name and id are copied here so that each record built during the run
        /// carries them.
        /// </summary>
        public LogCmdStatus(bool isSilent, SdLogCmd.Enums.StageType stage, LogAction LogAction, UserData userData)
        {
            IsSilent = isSilent;
            Stage = stage;
            ProductShortName = LogAction.ProductShortName;
            LogActionName = LogAction.Name;
            LogActionId = LogAction.Id;
            UserData = userData;
        }
    }
}
