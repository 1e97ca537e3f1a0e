/*
 * The contract for a log collection command. It reports its stage, status history, UI and error
 * state. It is driven through LogRun and LogCmdCreateLog, which both take a LogCmdStatus.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Diag.Collect.LogProd
{
    /// <summary>
    /// When serializing an implementing type that is not registered as derived, System.Text.Json
    /// falls back to the nearest declared ancestor's contract instead of throwing.
    /// </summary>
    [JsonPolymorphic(UnknownDerivedTypeHandling = JsonUnknownDerivedTypeHandling.FallBackToNearestAncestor)]
    public interface ILogCmd
    {
        bool IsRebootStageNeeded { get; }

        void LogCmdCreateLog(LogCmdStatus status);

        ILogCmd LogCmdForErrorCheck { get; set; }

        bool LogHasErrors { get; }

        string LogCmdName { get; }

        LogCmdUi LogCmdUi { get; }

        int LogId { get; }

        string LogPurpose { get; }

        Diag.Database.Models.DalreLin.SdLogCmd.Enums.StageType LogStage { get; }

        List<LogCmdStageStatus> LogStatus { get; }

        LogCmdUi LogCmdUiInit();

        void LogRun(LogCmdStatus status);
    }
}
