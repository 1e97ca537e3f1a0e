/*
 * Runs an external program as a log command and records the outcome. OnLogRun first writes the
 * planned command line into Change. If the linked LogCmdForErrorCheck reports errors, the run is
 * skipped with status Skipped. Otherwise the program runs through Execute: exit code zero maps to
 * Ok, and any other code maps to Error, with the exit code and both output streams saved in
 * OutputFull. Exceptions end as Error with their message, after logging and telemetry.
 */
namespace Diag.Collect.Win.LogCmds
{
    using System;
    using System.IO;
    using Diag.Collect.LogProd;
    using Diag.Collect.Win.Api;
    using Diag.Database;
    using Diag.Database.Models.DalreLin;
    using static Diag.Database.Models.DalreLin.SdLogCmd.Enums;
    using Diag.Lib;

    [SdJsonDerivedType(typeof(ExecuteCmdWin), nameof(ExecuteCmdWin), typeof(ILogCmd))]
    public class ExecuteCmdWin : LogCmdWin, IHasSdJsonDerivedType
    {
        public override string LogCmdName { get; } = nameof(ExecuteCmdWin);

        public ProcessInput ProcessInput { get; set; }

        public ExecuteCmdWin()
        {
        }

        public ExecuteCmdWin(ProcessInput processInput, StageType stage, string purpose)
            : base(stage, purpose)
        {
            this.ProcessInput = processInput;
        }

        public override LogCmdUi LogCmdUiInit()
        {
            // The display text is LogPurpose, the purpose given at construction.
            this.LogCmdUi = new LogCmdUi(this.LogPurpose);
            return this.LogCmdUi;
        }

        protected override void OnLogRun(LogCmdStatus cmdStatus, SdLogCmdCache sdLogCmd)
        {
            try
            {
                sdLogCmd.Change = $"Run '{this.ProcessInput.Executable}' with arguments '{this.ProcessInput.Arguments}'";

                // The skip check comes after the Change write, so a skipped command still shows
                // what it would have run.
                if (this.HadPreviousError())
                {
                    cmdStatus.Status = StatusType.Skipped;
                    cmdStatus.Error = $"Skipped due to error by previous command: {this.LogCmdForErrorCheck.LogCmdName} with purpose: {this.LogCmdForErrorCheck.LogPurpose}";
                    return;
                }

                using (var execute = new Execute(this.ProcessInput))
                {
                    var result = execute.Run(null);
                    sdLogCmd.Change = $"Ran '{this.ProcessInput.Executable}' with arguments '{this.ProcessInput.Arguments}'";
                    cmdStatus.Status = result.ExitCode == 0 ? StatusType.Ok : StatusType.Error;
                    // A successful run stores no output; only failures fill OutputFull and Error.
                    if (result.ExitCode == 0) return;

                    var resultStr = $"ExitCode: {result.ExitCode}, ErrorOutput: {result.ErrorOutput}, StandardOutput: {result.StandardOutput}";
                    sdLogCmd.OutputFull = resultStr;

                    // Error names only the file; for example, an Executable of C:\Tools\x.exe
                    // gives "x.exe", while the full details stay in OutputFull.
                    var fileName = Path.GetFileName(this.ProcessInput.Executable);
                    cmdStatus.Error = $"Error running application: {fileName}";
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

        private bool HadPreviousError()
        {
            // With no linked command there is nothing to check, so the run goes ahead.
            return this.LogCmdForErrorCheck != null && this.LogCmdForErrorCheck.LogHasErrors;
        }
    }
}
