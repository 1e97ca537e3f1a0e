/*
 * Runs an output-debug-string capture as a staged log command. The Enable pass starts the shared
 * OutputDebugMonitors instance, writing into the user's private temp directory. Any other pass
 * stops it, passing the status's RealmObjects collection, which is the same collection the Enable
 * pass adds the optional SdView to. Both paths record progress text in sdLogCmd.Change. Any
 * exception is written to the log file and telemetry, then becomes an Error status carrying the
 * exception message.
 */
namespace Diag.Collect.Win.LogCmds
{
    using System;
    using Diag.Collect.LogProd;
    using Diag.Collect.Win.Api.Logging;
    using Diag.Database.Models.DalreLin;
    using static Diag.Database.Models.DalreLin.SdLogCmd.Enums;
    using Diag.Lib;

    [SdJsonDerivedType(typeof(DebugStringsCmd), "Diag.Collect.Win.LogCmds.DebugStringsCmd", typeof(ILogCmd))]
    public class DebugStringsCmd : LogCmdWin, IHasSdJsonDerivedType
    {
        public override string LogCmdName { get; } = "WinDebugStringsCmd";

        public SdViewCache SdView { get; set; }

        public DebugStringsCmd()
        {
        }

        public DebugStringsCmd(StageType stage, string purpose)
            : base(stage, purpose)
        {
        }

        protected override void OnLogRun(LogCmdStatus cmdStatus, SdLogCmdCache sdLogCmd)
        {
            // Only the Enable flag chooses starting; every stage without it, such as a
            // Disable-only pass, stops the monitors instead.
            if (cmdStatus.Stage.HasFlag(StageType.Enable))
            {
                this.Enable(cmdStatus, sdLogCmd);
                return;
            }

            this.Disable(cmdStatus, sdLogCmd);
        }

        private void Enable(LogCmdStatus cmdStatus, SdLogCmdCache sdLogCmd)
        {
            try
            {
                // A null SdView is skipped, so RealmObjects never receives a null entry from this
                // command.
                if (this.SdView != null)
                {
                    cmdStatus.RealmObjects.Add(this.SdView);
                }

                // Change is set both before and after Start, so if Start throws, the saved text
                // still reads "Starting" and shows which step failed.
                sdLogCmd.Change = $"Starting OutputDebugMonitors";
                OutputDebugMonitors.Current.Start(cmdStatus.UserData.PrivateTemp.Dir);
                sdLogCmd.Change = $"OutputDebugMonitors Started";
                cmdStatus.Status = StatusType.Ok;
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
                ex.SendTelemetry((new ObjectName()).FullName);
                cmdStatus.Status = StatusType.Error;
                cmdStatus.Error = ex.Message;
            }
        }

        private void Disable(LogCmdStatus cmdStatus, SdLogCmdCache sdLogCmd)
        {
            try
            {
                sdLogCmd.Change = "Stopping OutputDebugMonitors";
                OutputDebugMonitors.Current.Stop(cmdStatus.RealmObjects);
                sdLogCmd.Change = "OutputDebugMonitors Stopped";
                cmdStatus.Status = StatusType.Ok;
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
                ex.SendTelemetry((new ObjectName()).FullName);
                cmdStatus.Status = StatusType.Error;
                cmdStatus.Error = ex.Message;
            }
        }
    }
}
