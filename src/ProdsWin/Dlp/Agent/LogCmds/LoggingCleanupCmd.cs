/*
 * Tidies the DLP Agent's Program Files directory in the disable stage. It deletes the two helper
 * executables placed there and renames the agent's two edpa log files to the paired names in the
 * constants. Both deletes are attempted and the renames always run; the status is Completed unless
 * an exception escapes, and the change text tells whether both deletes succeeded.
 */
using System;
using System.IO;
using Diag.Collect.LogProd;
using Diag.Collect.Win.LogCmds;
using Diag.Database.Models;
using Diag.Database.Models.DalreLin;
using static Diag.Database.Models.DalreLin.SdLogCmd;
using Diag.Lib;

namespace Diag.Collect.Products.Win.Dlp.Agent.LogCmds
{
    [SdJsonDerivedType(typeof(LoggingCleanupCmd), "Diag.Collect.Products.Win.Dlp.Agent.LogCmds.LoggingCleanupCmd", typeof(ILogCmd))]
    public class LoggingCleanupCmd : LogCmdWin, IHasSdJsonDerivedType
    {
        public override string LogCmdName => "LoggingCleanup";
        /// <summary>
        /// Source and destination log names are used in pairs by RenameLogs: the plain name is
        /// moved to the matching longer name.
        /// </summary>
        internal const string EdpaExtLogFile = "edpa_ext0.log";
        internal const string EdpaLogFile = "edpa0.log";
        internal const string EdpaExtLogDeObFile = "edpa_ext0_deobfuscated.log";
        internal const string EdpaLogDeObFile = "edpa0_deobfuscated.log";

        /// <summary>
        /// Runs only in the disable stage, after logging has been switched off.
        /// </summary>
        public LoggingCleanupCmd() : base(SdLogCmd.Enums.StageType.DoDisable,
            "Clean up the DLP Agent's directory after logging")
        {
        }
        
        protected override void OnLogRun(LogCmdStatus cmdStatus, SdLogCmdCache sdLogCmd)
        {
            try
            {
                sdLogCmd.Change = "Removing files from DLP Agent directory";
                var programFiles = cmdStatus.UserData.SdMaps.Find("DlpAgent.Dir.ProgramFiles");
                var evsalorExe = Path.Combine(programFiles, "service_shutdownx64_15_7.exe");
                // Each delete result is kept in a variable so the second delete still runs when
                // the first one fails.
                var evsalorRemove = IsDeleted(evsalorExe);

                var evsalorSqlExe = Path.Combine(programFiles, "evsalor_sqlite3x64_15_7.exe");
                var sqlRemoved = IsDeleted(evsalorSqlExe);

                RenameLogs(programFiles);
                
                
                
                // A file that was already absent counts as removed, because IsDeleted returns true
                // when nothing exists.
                if (evsalorRemove && sqlRemoved)
                {
                    cmdStatus.Status = SdLogCmd.Enums.StatusType.Completed;
                    sdLogCmd.Change = "Removed files from DLP Agent directory";
                    return;
                }
                
                // A failed delete still reports Completed and only the change text shows the
                // error; Error is kept for exceptions from outside IsDeleted.
                cmdStatus.Status = SdLogCmd.Enums.StatusType.Completed;
                sdLogCmd.Change = "Error removing files from DLP Agent directory";
            }
            catch (Exception ex)
            {
                cmdStatus.Status = SdLogCmd.Enums.StatusType.Error;
                cmdStatus.Error = ex.Message;
                LogFile.Current.Write(ex);
            }
        }
      
        /// <summary>
        /// Returns true when the file is gone afterwards or was never there. Attributes are reset
        /// first so a read-only file can still be deleted. Any exception is logged with the path
        /// and turns into false instead of propagating.
        /// </summary>
        private bool IsDeleted(string file)
        {
            try
            {
                if (File.Exists(file))
                {
                    File.SetAttributes(file, FileAttributes.Normal);
                    File.Delete(file);
                }

                return true;
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex, $"while deleting {file}");
                return false;
            }
        }
        
        private void RenameLogs(string edpaDir)
        {
            RenameLog(edpaDir, EdpaExtLogFile, EdpaExtLogDeObFile);
            RenameLog(edpaDir, EdpaLogFile, EdpaLogDeObFile);
        }

        private void RenameLog(string edpaDir, string sourceName, string destName)
        {
            var sourceFile = Path.Combine(edpaDir, sourceName);
            var destFile = Path.Combine(edpaDir, destName);
            try
            {
                // File.Move without the overwrite flag throws when the destination exists or the
                // source is missing; either way the exception is swallowed, the file keeps its
                // name and the command status is unaffected.
                File.Move(sourceFile, destFile);
            }
            catch (Exception)
            {
                // ignored
            }
        }

    }
}
