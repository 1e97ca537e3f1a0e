/*
 * Sets one environment variable for a log-collection stage and later puts back the value it had
 * before. OnLogRun sends a stage carrying the Enable flag to Enable, which reads the current value
 * into a private field and then writes VariableValue. Any other stage goes to Disable, which
 * writes that saved value back. Both calls must run on the same instance, Enable first, for the
 * restore to see the captured value.
 */
using System;
using System.Text.Json.Serialization;
using Diag.Collect.LogProd;
using static Diag.Database.Models.DalreLin.SdLogCmd.Enums;
using Diag.Lib;

namespace Diag.Collect.Win.LogCmds
{
    [SdJsonDerivedType(typeof(EnvironmentVarCmdWin), "Diag.Collect.Win.LogCmds.EnvironmentVarCmdWin", typeof(ILogCmd))]
    public class EnvironmentVarCmdWin : LogCmdWin, IHasSdJsonDerivedType
    {
        public override string LogCmdName => nameof(EnvironmentVarCmdWin);

        /// <summary>
        /// Scope the variable is read from and written to. With User or Machine the change outlasts
        /// this process; with Process it affects only the running process.
        /// </summary>
        public EnvironmentVariableTarget Target { get; set; }

        public string VariableName     { get; set; }
        public string VariableValue    { get; set; }
        /// <summary>
        /// Value the variable had before Enable overwrote it; only Enable sets it and only Disable
        /// reads it.
        /// </summary>
        private string _envVarValue;

        public EnvironmentVarCmdWin()
        {
        }

        public EnvironmentVarCmdWin(StageType stage, string purpose) : base(stage, purpose)
        {
        }

        /// <summary>
        /// Dispatches on stage: any stage carrying the Enable flag sets the variable, every other
        /// stage restores the value captured by the last Enable.
        /// </summary>
        protected override void OnLogRun(LogCmdStatus cmdStatus, Database.Models.DalreLin.SdLogCmdCache sdLogCmd)
        {
            if (cmdStatus.Stage.HasFlag(StageType.Enable))
            {
                Enable(cmdStatus, sdLogCmd);
            }
            else
            {
                Disable(cmdStatus, sdLogCmd);
            }
        }

        private void Enable(LogCmdStatus cmdStatus, Database.Models.DalreLin.SdLogCmdCache sdLogCmd)
        {
            try
            {
                // Change is rewritten before each step, so if a call throws, the record's Change
                // names the step that was under way.
                sdLogCmd.Change = $"Getting Environment variable: Target: {Target}, Name: {VariableName}";
                _envVarValue    = Environment.GetEnvironmentVariable(VariableName, Target);

                sdLogCmd.Change = $"Setting Environment variable: Target: {Target}, Name: {VariableName}, To Value: {VariableValue}";
                LogFile.Current.Write(sdLogCmd.Change);
                // An empty VariableValue is passed as null, which removes the variable from the
                // chosen scope instead of setting it to an empty string.
                Environment.SetEnvironmentVariable(VariableName, VariableValue.IsNullOrEmpty() ? null : VariableValue, Target);
                
                sdLogCmd.Change = $"Environment variable set: Target: {Target}, Name: {VariableName}, To Value: {VariableValue}";
                cmdStatus.Status = StatusType.Success;
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
                ex.SendTelemetry();
                cmdStatus.Status = StatusType.Fail;
                cmdStatus.Error = ex.Message;
            }
        }

        private void Disable(LogCmdStatus cmdStatus, Database.Models.DalreLin.SdLogCmdCache sdLogCmd)
        {
            try
            {
                sdLogCmd.Change = $"Resetting Environment variable: Target: {Target}, Name: {VariableName}, To Value: {_envVarValue}";
                LogFile.Current.Write(sdLogCmd.Change);
                // When the variable was absent before Enable, the capture is null, and an empty
                // capture is turned into null, so the restore removes the variable rather than
                // leaving it empty.
                Environment.SetEnvironmentVariable(VariableName, _envVarValue.IsNullOrEmpty() ? null : _envVarValue, Target);

                sdLogCmd.Change  = $"Environment variable was reset: Target: {Target}, Name: {VariableName},  To Value: {_envVarValue}";
                cmdStatus.Status = StatusType.Success;
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
                ex.SendTelemetry();
                cmdStatus.Status = StatusType.Fail;
                cmdStatus.Error  = ex.Message;
            }
        }
    }
}
