/*
 * Sends a custom control code to a named Windows service and records the outcome in the command's
 * log record and status. OnLogRun writes the intended command to Change, opens a
 * ServiceController, sends the code, then writes the sent text and sets Ok. Any exception from
 * opening the service, reading its status or sending the code goes to the catch, which leaves
 * Error with the exception message.
 */
namespace Diag.Collect.Win.LogCmds
{
    using System;
    using System.ServiceProcess;
    using Diag.Collect.LogProd;
    using Diag.Database.Models.DalreLin;
    using static Diag.Database.Models.DalreLin.SdLogCmd.Enums;
    using Diag.Lib;

    [SdJsonDerivedType(typeof(ServiceCommandCmd), nameof(ServiceCommandCmd), typeof(ILogCmd))]
    public class ServiceCommandCmd : LogCmdWin, IHasSdJsonDerivedType
    {
        public string ServiceName { get; set; }

        /// <summary>
        /// Passed as is to ExecuteCommand and shown in the Change text.
        /// </summary>
        public int Control { get; set; }

        public override string LogCmdName { get; } = nameof(ServiceCommandCmd);

        public ServiceCommandCmd()
        {
        }

        public ServiceCommandCmd(string serviceName, int control, StageType stage, string purpose)
            : base(stage, purpose)
        {
            this.ServiceName = serviceName;
            this.Control = control;
        }

        /// <summary>
        /// Sends a custom control code to a running service; ExecuteCommand accepts only codes 128
        /// to 255.
        /// </summary>
        protected override void OnLogRun(LogCmdStatus cmdStatus, SdLogCmdCache sdLogCmd)
        {
            try
            {
                // Set before the service is opened, so a failed send still records which code was
                // meant.
                sdLogCmd.Change = $"Sending service '{this.ServiceName}' a command of '{this.Control}'";

                using (var control = new ServiceController(this.ServiceName))
                {
                    // A stopped service is flagged as an error here, but the command is still sent
                    // and a success or exception later overwrites this status.
                    if (control.Status != ServiceControllerStatus.Running)
                    {
                        cmdStatus.Status = StatusType.Error;
                        cmdStatus.Error = $"Service '{this.ServiceName}' is not running with a Status of '{control.Status}'";
                    }

                    control.ExecuteCommand(this.Control);
                }

                sdLogCmd.Change = $"Service '{this.ServiceName}' was sent a command of '{this.Control}'";
                cmdStatus.Status = StatusType.Ok;
            }
            catch (Exception ex)
            {
                // Exceptions here go only to the log file, with no telemetry call.
                LogFile.Current.Write(ex);
                cmdStatus.Status = StatusType.Error;
                cmdStatus.Error = ex.Message;
            }
        }
    }
}
