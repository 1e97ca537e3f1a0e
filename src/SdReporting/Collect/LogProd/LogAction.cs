/*
 * Groups an ordered list of log commands for one product under a name and description, and gives
 * each instance an id from a process-wide increasing counter. Whether the action is enabled, which
 * stages it serves and whether it needs a reboot stage are all derived from its commands. InitUi
 * sets up every command's UI first and then builds the action's own UI.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using System.Threading;
using Diag.Database.Models.DalreLin;

namespace Diag.Collect.LogProd
{
    /// <summary>
    ///  JsonDerivedType must exist to support $type for inherited classes 
    /// </summary>
    [JsonDerivedType(typeof(LogAction), "Diag.Collect.LogProd.LogAction")] // Support derived classes
    public class LogAction
    {
        /// <summary>
        /// This counter is shared by all LogAction instances. Interlocked.Increment keeps the ids
        /// unique when actions are built on several threads, and the first action gets 1.
        /// </summary>
        static volatile int _id;

        public int Id { get; set; }
        public ProductName.ProductShortName ProductShortName { get; set; }
        public string Description { get; set; }
        public LogActionUi LogActionUi { get; set; }

        public bool IsRebootStageNeeded => GetIsRebootStageNeeded();
        /// <summary>
        /// This is false when LogCmds is null or empty, because null?.Count gives null and null
        /// &gt; 0 is false.
        /// </summary>
        public bool IsEnabled => LogCmds?.Count > 0;
        public string Name { get; set; }
        public List<ILogCmd> LogCmds { get; set; } = new List<ILogCmd>();

        public LogAction()
        {
            // Every construction takes the next counter value, so two actions built in sequence
            // get consecutive ids, for example 1 and then 2.
            Id = Interlocked.Increment(ref _id);
        }

        public LogAction(ProductName.ProductShortName productShortName, string name, string description,
            List<ILogCmd> logCmds) : this()
        {
            ProductShortName = productShortName;
            Name = name;
            Description = description;
            // A null list is replaced with an empty one, so the foreach loops in this class never
            // run over null.
            LogCmds = logCmds ?? new List<ILogCmd>();
        }

        public LogActionUi InitUi(string prodComponentTitle)
        {
            foreach (var logCmd in LogCmds) logCmd.LogCmdUiInit();
            LogActionUi = new LogActionUi(prodComponentTitle, Description);
            return LogActionUi;
        }

        public void CreateLogAfterInitError(LogCmdStatus cmdStatus)
        {
            foreach (var logCmd in LogCmds) logCmd.LogCmdCreateLog(cmdStatus);
            // Only a NotRun status is promoted to SkippedOnError, after every command has had its
            // chance to log; any other status is kept.
            if (cmdStatus.Status == SdLogCmd.Enums.StatusType.NotRun) cmdStatus.Status = SdLogCmd.Enums.StatusType.SkippedOnError;
        }

        public bool IsForStage(SdLogCmd.Enums.StageType stage)
        {
            // The stage is tested as flags. A command with LogStage A|B matches a query for A, but
            // a query for A|C needs one command that has both bits.
            foreach (var logCmd in LogCmds)
                if ((logCmd.LogStage & stage) == stage)
                    return true;
            return false;
        }

        bool GetIsRebootStageNeeded()
        {
            if (!IsEnabled) return false;
            foreach (var logCmd in LogCmds)
                if (logCmd.IsRebootStageNeeded)
                    return true;
            return false;
        }
    }
}
