/*
 * Brings a Windows service into the Running state, optionally stopping it first. When
 * IsServiceRestart is set, OnLogRun first calls RestartService, which stops a service that is not
 * already stopped and blocks until it reports Stopped. OnLogRun then reads the status: it accepts
 * Running, waits on a pending start or continue, resumes a paused or pausing service, and calls
 * Start for any other state. WaitForStart polls in 250 ms steps until the service reports Running,
 * giving up with false once it reports Stopped or Paused; that result sets Ok or Error. OnLogRun
 * never reads cmdStatus.Stage, so the command behaves the same in every stage.
 */
namespace Diag.Collect.Win.LogCmds
{
    using System;
    using System.ServiceProcess;
    using Diag.Collect.LogProd;
    using Diag.Database.Models.DalreLin;
    using static Diag.Database.Models.DalreLin.SdLogCmd.Enums;
    using Diag.Lib;

    [SdJsonDerivedType(typeof(ServiceStartCmd), nameof(ServiceStartCmd), typeof(ILogCmd))]
    public class ServiceStartCmd : LogCmdWin, IHasSdJsonDerivedType
    {
        /// <summary>
        /// This name is passed to every ServiceController created here, so it must be set before
        /// OnLogRun runs.
        /// </summary>
        public string ServiceName { get; set; }

        public override string LogCmdName { get; } = nameof(ServiceStartCmd);

        /// <summary>
        /// When true, the service is stopped first, so the start below becomes a restart.
        /// </summary>
        public bool IsServiceRestart { get; set; }

        public ServiceStartCmd()
        {
        }

        public ServiceStartCmd(string serviceName, StageType stage, string purpose)
            : base(stage, purpose)
        {
            this.ServiceName = serviceName;
        }

        protected override void OnLogRun(LogCmdStatus cmdStatus, SdLogCmdCache sdLogCmd)
        {
            try
            {
                if (this.IsServiceRestart)
                {
                    // There is no return after the restart, so execution falls through into the
                    // start; the Change text RestartService writes is overwritten next.
                    this.RestartService(cmdStatus, sdLogCmd);
                }

                sdLogCmd.Change = $"Starting service '{this.ServiceName}'";
                var isRunning = false;
                // A new controller is created after any restart, so the status read here reflects
                // the stop.
                using (var service = new ServiceController(this.ServiceName))
                {
                    LogFile.Current.Write($"Starting service: {this.ServiceName}, which has status: {service.Status}");
                    switch (service.Status)
                    {
                    case ServiceControllerStatus.Running:
                        isRunning = true;
                        break;
                    case ServiceControllerStatus.StartPending:
                    case ServiceControllerStatus.ContinuePending:
                        // The service is already starting or continuing, so nothing is requested
                        // and this only waits.
                        isRunning = this.WaitForStart(service);
                        break;
                    case ServiceControllerStatus.PausePending:
                    case ServiceControllerStatus.Paused:
                        // Continue resumes the service; a PausePending service is also asked to
                        // continue.
                        service.Continue();
                        isRunning = this.WaitForStart(service);
                        break;
                    default:
                        // Remaining states, such as Stopped, get a Start call followed by the same
                        // wait.
                        service.Start();
                        isRunning = this.WaitForStart(service);
                        break;
                    }

                    if (isRunning)
                    {
                        sdLogCmd.Change = $"Service is running '{this.ServiceName}'";
                        cmdStatus.Status = StatusType.Ok;
                    }
                    else
                    {
                        sdLogCmd.Change = $"Service is not running '{this.ServiceName}'";
                        cmdStatus.Status = StatusType.Error;
                    }
                }
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
                ex.SendTelemetry((new ObjectName()).FullName);
                cmdStatus.Status = StatusType.Error;
                cmdStatus.Error = ex.Message;
            }
        }

        private void RestartService(LogCmdStatus cmdStatus, SdLogCmdCache sdLogCmd)
        {
            using (var controller = new ServiceController(this.ServiceName))
            {
                LogFile.Current.Write($"Stopping service: {this.ServiceName}, which has status: {controller.Status}");
                if (controller.Status == ServiceControllerStatus.Stopped)
                {
                    // Already stopped, so no Stop call is made; the start in OnLogRun follows
                    // either way.
                    return; // Already stopped
                }

                sdLogCmd.Change = $"Stopping service '{this.ServiceName}' as it is running";
                controller.Stop();
                this.WaitForStop(controller);
            }
        }

        private bool WaitForStart(ServiceController service)
        {
            try
            {
                // Each WaitForStatus call waits for Stopped rather than Running: it returns early
                // if the start fails and times out after 250 ms while the service is still
                // starting or has reached Running.
                while (service.Status != ServiceControllerStatus.Running)
                {
                    try
                    {
                        // From msdn there is no StartPending instead it seems you wait for Stopped
                        service.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromMilliseconds(250));
                    }
                    catch (System.ServiceProcess.TimeoutException)
                    {
                        // continue
                    }

                    // Stopped or Paused here means the start failed, so the method gives up with
                    // false; for example, a service that exits during startup ends Stopped after a
                    // short wait.
                    var status = service.Status;
                    if (status == ServiceControllerStatus.Stopped || status == ServiceControllerStatus.Paused)
                    {
                        return false;
                    }
                }

                // There is no overall time limit; the loop ends only on Running, Stopped, Paused
                // or an exception.
                return true;
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
                ex.SendTelemetry((new ObjectName()).FullName);
                // Any exception other than the per-wait timeout counts as not running, which
                // OnLogRun reports as Error.
                return false;
            }
        }

        private bool WaitForStop(ServiceController service)
        {
            try
            {
                // Each 250 ms wait that times out is swallowed and the status is checked again, so
                // the method returns only once the service reports Stopped or an exception occurs.
                while (service.Status != ServiceControllerStatus.Stopped)
                {
                    try
                    {
                        service.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromMilliseconds(250));
                    }
                    catch (System.ServiceProcess.TimeoutException)
                    {
                        // continue
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
                ex.SendTelemetry((new ObjectName()).FullName);
                return false;
            }
        }
    }
}
