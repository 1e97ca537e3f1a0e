/*
 * Runs a SQL script against the DLP Agent's database through a helper executable, once in the
 * enable stage and once in the disable stage. OnLogRun reads the stage flags and picks the
 * debug-on or debug-off script, and both paths go through Execute. Execute starts the tool from
 * the agent's Program Files directory, passing the database name and the tools password as
 * arguments and feeding the script as the process input file. Exit code 0 marks the command
 * Completed and any other code marks it Error; an exception is logged and also becomes Error,
 * carrying its message.
 */
using System;
using System.IO;
using System.Text.Json.Serialization;
using Diag.CmdLineCommands;
using Diag.Collect.LogProd;
using Diag.Collect.Win.LogCmds;
using Diag.Collect.Win.Api;
using static Diag.Database.Models.DalreLin.SdLogCmd;
using Diag.Database.Models.DalreLin;
using Diag.Database.Models;
using Diag.Lib;

namespace Diag.Collect.Products.Win.Dlp.Agent.LogCmds
{
    /// <summary>
    /// Registers the class under this string name for polymorphic JSON of ILogCmd; changing the
    /// name would stop already serialized commands from mapping back to this class.
    /// </summary>
    [SdJsonDerivedType(typeof(ExecuteSqlOnAgentCmd), "Diag.Collect.Products.Win.Dlp.Agent.LogCmds.ExecuteSqlOnAgentCmd", typeof(ILogCmd))]
    public class ExecuteSqlOnAgentCmd : LogCmdWin, IHasSdJsonDerivedType
    {
        public override string LogCmdName => "ExecuteSqlOnAgent";
        /// <summary>
        /// Private fields are serialized only because of JsonInclude, so both script paths survive
        /// when the command is stored and read back.
        /// </summary>
        [JsonInclude]
        private string _debugOnSqlFile;
        [JsonInclude]
        private string _debugOffSqlFile;
        private string _toolsPassword;

        /// <summary>
        /// Lets the JSON serializer create the command before it fills in the included fields.
        /// </summary>
        public ExecuteSqlOnAgentCmd()
        {
        }

        /// <summary>
        /// The combined stage makes the command run in both an enable and a disable pass, which is
        /// what OnLogRun branches on.
        /// </summary>
        public ExecuteSqlOnAgentCmd(string debugOnSqlFile, string debugOffSqlFile, string toolsPassword) :
            base(SdLogCmd.Enums.StageType.PostRebootWithEnableAndDisable, "Execute Sql on Dlp Agent")
        {
            _debugOnSqlFile = debugOnSqlFile;
            _debugOffSqlFile = debugOffSqlFile;
            _toolsPassword = toolsPassword;
        }

        protected override void OnLogRun(LogCmdStatus cmdStatus, SdLogCmdCache sdLogCmd)
        {
            // Any stage carrying the Enable bit runs the debug-on script. Every other stage,
            // including one with neither bit set, falls through to the debug-off script.
            if (cmdStatus.Stage.HasFlag(SdLogCmd.Enums.StageType.Enable))
            {
                Enable(cmdStatus, sdLogCmd);
                    return;
            }
            
            Disable(cmdStatus, sdLogCmd);
        }

        private void Enable(LogCmdStatus cmdStatus, SdLogCmdCache sdLogCmd)
        {
            Execute(cmdStatus, sdLogCmd, _debugOnSqlFile);
        }

        private void Disable(LogCmdStatus cmdStatus, SdLogCmdCache sdLogCmd)
        {
            Execute(cmdStatus, sdLogCmd, _debugOffSqlFile);
        }

        private void Execute(LogCmdStatus cmdStatus, SdLogCmdCache sdLogCmd, string sqlFile)
        {
            try
            {
                sdLogCmd.Change = "Sending Sql file to evsalor_sqlite3x64_15_7.exe";
                var programFiles = cmdStatus.UserData.SdMaps.Find("DlpAgent.Dir.ProgramFiles");
                // Relies on the copy made during the password test in the dialog; if that copy is
                // missing the process fails and the command is marked Error.
                var dlpLocation = Path.Combine(programFiles, "evsalor_sqlite3x64_15_7.exe");
                // The database name is relative, so it resolves against the working directory set
                // below, which is the tool's own folder.
                var toolArgs = "-db=cg.ead -p=" + _toolsPassword;
                var workdir = Path.GetDirectoryName(dlpLocation) ?? "";

                var cmdLineSdExe = CmdLineSdExe.GetFromCmdLine(Properties.Current.CmdLine);
                var processInput = ProcessInput.CreateCollectProcess(dlpLocation, toolArgs, cmdLineSdExe);
                processInput.WorkingDirectory = workdir;
                // The script reaches the tool as its input stream rather than as an argument.
                processInput.InputFile = sqlFile;
                
                using var exe = new Execute(processInput);
                var processOutput = exe.Run();
                // Only exit code 0 counts as success; otherwise the change text records the exit
                // code and the error output.
                if (processOutput.ExitCode == 0)
                {
                    cmdStatus.Status = SdLogCmd.Enums.StatusType.Completed;
                    sdLogCmd.Change = "Sent Sql file to evsalor_sqlite3x64_15_7.exe";
                }
                else
                {
                    cmdStatus.Status = SdLogCmd.Enums.StatusType.Error;
                    sdLogCmd.Change = $"Error sending Sql file to evsalor_sqlite3x64_15_7.exe.  Exit code: {processOutput.ExitCode}, ErrorOutput: {processOutput.ErrorOutput}";
                }
            }
            catch (Exception ex)
            {
                cmdStatus.Status = SdLogCmd.Enums.StatusType.Error;
                cmdStatus.Error = ex.Message;
                LogFile.Current.Write(ex);
            }
        }
    }
}
