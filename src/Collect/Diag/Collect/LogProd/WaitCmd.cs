/*
 * A log command that blocks the running thread for Secs seconds and then reports Completed,
 * updating the change text before and after the wait.
 */
using System;
using System.Threading;
using Diag.Database.Models.DalreLin;
using Diag.Lib;

namespace Diag.Collect.LogProd;

[SdJsonDerivedType(typeof(WaitCmd), "Diag.Collect.LogProd.WaitCmd", typeof(ILogCmd))]
public class WaitCmd : LogCmd, IHasSdJsonDerivedType
{
    public int Secs { get; set; }
    public override string LogCmdName => nameof(WaitCmd);

    public WaitCmd()
    {
    }

    public WaitCmd(int secs, SdLogCmd.Enums.StageType stage, string purpose) : base(stage, purpose)
    {
        Secs = secs;
    }

    protected override void OnLogRun(LogCmdStatus cmdStatus, SdLogCmdCache sdLogCmd)
    {
        try
        {
            sdLogCmd.Change = $"Waiting for {Secs} seconds";
            // Seconds are converted to milliseconds, so 30 becomes 30000. Any negative Secs gives
            // a negative timeout, which makes Thread.Sleep throw; the catch turns that into an
            // Error status.
            Thread.Sleep(1000 * Secs);
            sdLogCmd.Change = $"Waited for {Secs} seconds";
            cmdStatus.Status = SdLogCmd.Enums.StatusType.Completed;
        }
        catch (Exception e)
        {
            LogFile.Current.Write(e);
            cmdStatus.Status = SdLogCmd.Enums.StatusType.Error;
            cmdStatus.Error = e.Message;
        }
    }
}
