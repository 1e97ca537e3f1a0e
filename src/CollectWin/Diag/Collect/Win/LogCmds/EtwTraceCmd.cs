/*
 * Drives the ETW (WPP) tracing described by an EtwTrace across the command's stages. For the Log
 * type, OnLogRun builds an EtwTraceLog and enables it in each enabling pass. For RebootLog, it
 * builds an EtwAutoLogger only in the PreReboot stage; later enabling stages reuse the stored
 * EtwLog and just point it back at this instance. Non-enabling passes call Disable on whatever
 * EtwLog is held. The Disabled type does no work in either pass. IsRebootStageNeeded reports the
 * RebootLog case. LogCmdCreateLog stores the list of selected provider GUIDs, built by
 * CreateGuidStr, as the planned change. UpdateUi exposes the base class's UI-thread description
 * update to other code in the assembly.
 */
namespace Diag.Collect.Win.LogCmds
{
    using System;
    using System.Linq;
    using System.Text;
    using Diag.Collect.LogProd;
    using Diag.Collect.Win.Lib;
    using Diag.Database.Models.DalreLin;
    using static Diag.Database.Models.DalreLin.SdLogCmd.Enums;
    using Diag.Lib;

    [SdJsonDerivedType(typeof(EtwTraceCmd), nameof(EtwTraceCmd), typeof(ILogCmd))]
    public class EtwTraceCmd : LogCmdWin, IHasSdJsonDerivedType
    {
        public override string LogCmdName { get; } = nameof(EtwTraceCmd);

        /// <summary>
        /// Holds the logger between passes: the Disable path and the post-reboot RebootLog path
        /// both act on the instance set by an earlier enabling pass.
        /// </summary>
        public EtwLog EtwLog { get; set; }

        /// <summary>
        /// True only for RebootLog; a null EtwTrace gives null through the null-conditional, which
        /// compares unequal, so the result is false.
        /// </summary>
        public override bool IsRebootStageNeeded => this.EtwTrace?.Type == EtwTrace.TraceType.RebootLog;

        public EtwTrace EtwTrace { get; set; }

        public EtwTraceCmd()
        {
        }

        /// <summary>
        /// Plain logging is staged for the PostReboot, Enable and Disable passes; reboot logging also runs in PreReboot so its auto
        /// logger can be set up before the restart.
        /// </summary>
        public EtwTraceCmd(EtwTrace etwTrace, string purpose)
            : base(etwTrace.Type == EtwTrace.TraceType.Log ? StageType.PostRebootWithEnableAndDisable : StageType.PreReboot | StageType.PostRebootWithEnableAndDisable, purpose)
        {
            this.EtwTrace = etwTrace;
        }

        public override LogCmdUi LogCmdUiInit()
        {
            // Any type other than Log, including Disabled, gets the reboot wording.
            var description = this.EtwTrace.Type == EtwTrace.TraceType.Log ? "Enable WPP Logging" : "Enable WPP Reboot Logging";
            this.LogCmdUi = new LogCmdUi(description);
            return this.LogCmdUi;
        }

        public override void LogCmdCreateLog(LogCmdStatus cmdStatus)
        {
            var sdLogCmd = this.CreateSdLogCmd(cmdStatus);
            sdLogCmd.Purpose = "Enable WPP Logging for " + cmdStatus.ProductTitle;
            // Change holds the selected GUIDs; for example, two selected providers give the header
            // line plus two "Name, Guid" lines.
            sdLogCmd.Change = this.CreateGuidStr();
            // StatusStr starts as None, since the command has not run yet.
            sdLogCmd.StatusStr = StatusType.None.ToString();
            cmdStatus.RealmObjects.Add(sdLogCmd);
        }

        protected override void OnLogRun(LogCmdStatus cmdStatus, SdLogCmdCache sdLogCmd)
        {
            if (this.EtwTrace == null)
            {
                // should not occur
                LogFile.Current.Write("Unable to do WPP Logging as EtwTrace is null");
                // Returns without setting cmdStatus.Status, so the status stays as it was before
                // the call.
                return;
            }

            // Without the Enable flag the stage is treated as the undo pass.
            var isEnabling = cmdStatus.Stage.HasFlag(StageType.Enable);

            if (isEnabling)
            {
                switch (this.EtwTrace.Type)
                {
                case EtwTrace.TraceType.Disabled:
                    this.EnabledDisabled(cmdStatus);
                    return;
                case EtwTrace.TraceType.RebootLog:
                    // The auto logger is built only in the PreReboot stage; later stages reuse the
                    // EtwLog from that stage and just point it back at this command.
                    if (cmdStatus.Stage.HasFlag(StageType.PreReboot))
                    {
                        // A new EtwAutoLogger replaces any EtwLog already held before it is
                        // enabled.
                        this.EtwLog = new EtwAutoLogger(this);
                        this.EtwLog.Enable(cmdStatus, sdLogCmd);
                    }
                    else
                    {
                        // Stage.PostReboot
                        this.EtwLog.EtwTraceCmd = this;
                    }
                    break;
                case EtwTrace.TraceType.Log:
                    // Each enabling pass builds a fresh EtwTraceLog, replacing the previous one.
                    this.EtwLog = new EtwTraceLog(this);
                    this.EtwLog.Enable(cmdStatus, sdLogCmd);
                    break;
                }
            }
            else
            {
                switch (this.EtwTrace.Type)
                {
                case EtwTrace.TraceType.Disabled:
                    this.DisableDisabled(cmdStatus);
                    return;
                case EtwTrace.TraceType.RebootLog:
                    // The null-conditional means that if no enabling pass created a logger,
                    // nothing is stopped and the status is left untouched.
                    this.EtwLog?.Disable(cmdStatus, sdLogCmd);
                    break;
                case EtwTrace.TraceType.Log:
                    this.EtwLog?.Disable(cmdStatus, sdLogCmd);
                    break;
                }
            }
        }

        /// <summary>
        /// Both Disabled handlers are empty, so that type does nothing and sets no status in either
        /// pass.
        /// </summary>
        private void EnabledDisabled(LogCmdStatus cmdStatus)
        {
        }

        private void DisableDisabled(LogCmdStatus cmdStatus)
        {
        }

        internal void UpdateUi(string description, bool isSilent)
        {
            this.UpdateDescription(description, isSilent);
        }

        internal string CreateGuidStr()
        {
            var str = new StringBuilder();
            str.AppendLine("Enabled WPP Guids:");
            // Passing true makes the private overload list only the GUIDs whose IsSelected is set,
            // in EtwGuids order.
            this.CreateGuidStr(str, true);
            return str.ToString();
        }

        private void CreateGuidStr(StringBuilder str, bool isSelected)
        {
            foreach (var etwGuid in this.EtwTrace.EtwGuids.Where(p1 => p1.IsSelected == isSelected))
            {
                str.AppendLine($"{etwGuid.Name}, {etwGuid.Guid}");
            }
        }
    }
}
