/*
 * A log command that does nothing when run. Its purpose constructor places it in the PreReboot
 * stage, and it always reports IsRebootStageNeeded as true.
 */
using Diag.Database.Models.DalreLin;
using Diag.Lib;

namespace Diag.Collect.LogProd;

[SdJsonDerivedType(typeof(RebootCmd), "Diag.Collect.LogProd.RebootCmd", typeof(ILogCmd))]
public class RebootCmd : LogCmd, IHasSdJsonDerivedType
{
    public override string LogCmdName => nameof(RebootCmd);
    public override bool IsRebootStageNeeded => true;

    public RebootCmd()
    {
    }

    public RebootCmd(string purpose) : base(SdLogCmd.Enums.StageType.PreReboot, purpose)
    {
    }

    protected override void OnLogRun(LogCmdStatus cmdStatus, SdLogCmdCache sdLogCmd)
    {
    }
}
