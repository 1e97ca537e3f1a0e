/*
 * Represents a configuration failure as a log command that is never run. The full constructor
 * records its stage as Error in LogStatus. LogCmdCreateLog builds a log record with the purpose,
 * change and error text, and sets the shared status to Error. Running the command or asking for
 * its UI throws NotSupportedException.
 */
using System;
using Diag.Database.Models.DalreLin;
using Diag.Lib;

namespace Diag.Collect.LogProd;

[SdJsonDerivedType(typeof(ConfigErrorCmd), "Diag.Collect.LogProd.ConfigErrorCmd", typeof(ILogCmd))]
public class ConfigErrorCmd : LogCmd, IHasSdJsonDerivedType
{
    public string? Error { get; set; }
    public string? Change { get; set; }
    public override string LogCmdName => nameof(ConfigErrorCmd);

    public ConfigErrorCmd()
    {
    }

    public ConfigErrorCmd(string error, string purpose, string change,
        SdLogCmd.Enums.StageType debugStage) : base(debugStage, purpose)
    {
        Error = error;
        Change = change;
        LogStatus.Add(new LogCmdStageStatus(debugStage, SdLogCmd.Enums.StatusType.Error));
    }

    public override void LogCmdCreateLog(LogCmdStatus cmdStatus)
    {
        var sdLogCmd = CreateSdLogCmd(cmdStatus);
        sdLogCmd.Purpose = LogPurpose;
        sdLogCmd.Change = Change;
        sdLogCmd.Output = Error;
        sdLogCmd.StatusStr = SdLogCmd.Enums.StatusType.Error.ToString();
        cmdStatus.Error = Error;
        cmdStatus.Status = SdLogCmd.Enums.StatusType.Error;
        // The record is added to RealmObjects rather than written here, so the caller that holds
        // cmdStatus persists it.
        cmdStatus.RealmObjects.Add(sdLogCmd);
    }

    public override LogCmdUi LogCmdUiInit()
    {
        throw new NotSupportedException();
    }

    protected override void OnLogRun(LogCmdStatus cmdStatus, SdLogCmdCache sdLogCmd)
    {
        throw new NotSupportedException();
    }
}
