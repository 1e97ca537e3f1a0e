/*
 * Two agent log commands. RemoveLogFilesCmd deletes DLP Agent log files from the folder mapped as
 * DlpAgent.Dir.ProgramFiles, and ShutdownAgentCmd copies a shutdown executable into that same
 * folder and runs it with the tools password. Both report success or error through cmdStatus and
 * log any exception instead of throwing it.
 */
using System;
using Diag.Collect.Win.LogCmds;
using Diag.Collect.LogProd;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using SdStages = Diag.Database.Models.DalreLin.SdLogCmd.Enums.StageType;
using static Diag.Database.Models.DalreLin.SdLogCmd.Enums;
using Diag.Collect.Win.Api;
using Diag.CmdLineCommands;
using System.IO;

namespace Diag.Collect.Products.Win.Dlp.Agent.LogCmds
{
    [SdJsonDerivedType(typeof(RemoveLogFilesCmd), "Diag.Collect.Products.Win.Dlp.Agent.LogCmds.RemoveLogFilesCmd", typeof(ILogCmd))]
    public class RemoveLogFilesCmd : LogCmdWin, IHasSdJsonDerivedType
    {
        public override string LogCmdName => "RemoveLogFilesCmd";

        public RemoveLogFilesCmd() : base(SdStages.PostRebootWithEnableAndDisable, "Remove Dlp Agent logging") { }

        protected override void OnLogRun(LogCmdStatus cmdStatus, SdLogCmdCache sdLogCmd)
        {
            try
            {
                sdLogCmd.Change = "Removing log files of DLP Agent";

                var edpaPath = cmdStatus.UserData.SdMaps.Find("DlpAgent.Dir.ProgramFiles");

                RemoveLogFile(edpaPath, "edpa_ext0.log");
                RemoveLogFile(edpaPath, "edpa0.log");

                // The two base log files are removed in every stage; the two further files go only
                // when the stage carries the Disable flag.
                if (cmdStatus.Stage.HasFlag(SdStages.Disable))
                {
                    RemoveLogFile(edpaPath, "edpa_ext0_deobfuscated.log");
                    RemoveLogFile(edpaPath, "edpa0_deobfuscated.log");
                }

                sdLogCmd.Change = "Removed log files of DLP Agent";
                
                cmdStatus.Status = StatusType.Success;
            }
            catch (Exception e)
            {
                cmdStatus.Status = StatusType.Error;
                cmdStatus.Error = e.Message;
                LogFile.Current.Write(e);
            }
        }

        /// <summary>
        /// Each file is handled on its own: a missing file is skipped and a delete error is only
        /// logged, so one failure neither stops the others nor marks the command as failed.
        /// </summary>
        private void RemoveLogFile(string edpaDir, string file)
        {
            try
            {
                var fullPath = Path.Combine(edpaDir, file);
                if (File.Exists(fullPath))
                {
                    File.Delete(fullPath);
                }
            }
            catch (Exception e)
            {
                LogFile.Current.Write(e, $"while deleting {file}");
            }
        }
    }

    [SdJsonDerivedType(typeof(ShutdownAgentCmd), "Diag.Collect.Products.Win.Dlp.Agent.ShutdownAgentCmd", typeof(ILogCmd))]
    public class ShutdownAgentCmd : LogCmdWin, IHasSdJsonDerivedType
    {
        /// <summary>
        /// One file name serves both the copy in the execution directory and the copy placed in the
        /// agent folder.
        /// </summary>
        internal const string AgentShutdownX64_15_7 = "service_shutdownx64_15_7.exe";

        private string _toolsPassword;

        public override string LogCmdName => "ShutdownAgentCmd";

        public ShutdownAgentCmd()
        {
        }

        public ShutdownAgentCmd(string toolsPassword) : base(SdStages.PostRebootWithEnableAndDisable, "Shutdown DLP Agent")
        {
            _toolsPassword = toolsPassword;
        }

        protected override void OnLogRun(LogCmdStatus cmdStatus, SdLogCmdCache sdLogCmd)
        {
            try
            {
                sdLogCmd.Change = "Shutting down DLP Agent";

                var sourceFile = Path.Combine(cmdStatus.UserData.ExecutionDir, AgentShutdownX64_15_7);

                var edpaPath = cmdStatus.UserData.SdMaps.Find("DlpAgent.Dir.ProgramFiles");
                var destFile = Path.Combine(edpaPath, AgentShutdownX64_15_7);
                                
                // The copy happens only once; an existing file in the agent folder is reused as
                // is, and a failed copy ends in the catch as an error.
                if (!File.Exists(destFile))
                {
                    File.Copy(sourceFile, destFile);
                }

                var sdExe = CmdLineSdExe.GetFromCmdLine(Properties.Current.CmdLine);
                // The password reaches the tool as a single -p= argument, and the process runs
                // with the agent folder as its working directory.
                var processInput = ProcessInput.CreateCollectProcess(destFile, $"-p={_toolsPassword}", sdExe);
                processInput.WorkingDirectory = edpaPath;
                using (var exec = new Execute(processInput))
                {
                    var output = exec.Run();
                    // Only exit code 0 counts as success; any other code is reported together with
                    // the process's error output in the change text.
                    if (output.ExitCode == 0)
                    {
                        cmdStatus.Status = StatusType.Success;
                        sdLogCmd.Change = "Shut down DLP Agent";
                    }
                    else
                    {
                        cmdStatus.Status = StatusType.Error;
                        sdLogCmd.Change = $"Error shutting down DLP Agent. Exit code: {output.ExitCode}, ErrorOutput: {output.ErrorOutput}";
                    }
                }
            }
            catch (Exception e)
            {
                cmdStatus.Status = StatusType.Error;
                cmdStatus.Error = e.Message;
                LogFile.Current.Write(e);
            }
        }
    }
}
