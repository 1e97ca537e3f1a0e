/*
 * Collects the Windows Filtering Platform state by running netsh.exe from the system directory
 * with the arguments "wfp show state -" and archiving what it produced. OnExecute builds the
 * process input with an sd executable read from the command line, runs it through Execute, records
 * whether only standard output is kept, and hands the output to Archive under a name created once
 * per run. Cancellation returns a canceled result; any other exception is logged to the database
 * and returned as a reported error.
 */
using System.IO;
using Diag.Database;
using Diag.Lib;
using Diag.Script;
using Diag.Database.Models.DalreLin;
using System;
using Diag.CmdLineCommands;

namespace Diag.Collect.Win.Api
{
    public class WfpCalloutDrivers : DbWriteCmd
    {
        private string _uniqueName;

        public override string NameSpace
        {
            get { return new ObjectName().Namespace; }
        }

        protected override string InitialTitle
        {
            get { return "Collecting WFP Callout drivers output"; }
        }

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                // One name is kept for the archive call below and for the output info.
                _uniqueName = CreateUniqueName();

                // The full path under the system directory means netsh.exe is not looked up
                // elsewhere.
                var fullNetshPath = Path.Combine(Environment.SystemDirectory, "netsh.exe");
                var sdExe = CmdLineSdExe.GetFromCmdLine(Properties.Current.CmdLine);
                using (var execute = new Execute(
                    ProcessInput.CreateCollectProcess(fullNetshPath, "wfp show state -", sdExe)))
                {
                    ProcessOutput processOutput;
                    // The output is archived whether or not TryRun succeeds; only
                    // IsStandardOutputOnly differs, true after success and false after failure.
                    if (execute.TryRun(message, out processOutput))
                    {
                        processOutput.IsStandardOutputOnly = true;
                    }
                    else
                    {
                        processOutput.IsStandardOutputOnly = false;
                    }

                    // The same unique name is used as the archive namespace and passed to Archive.
                    var poi = new ProcessOutputInfo
                    {
                        ArchivePath = "Documents/Os/WfpCalloutDrivers.txt",
                        Encoding = SdArchiveEncoding.Unicode,
                        Format = SdArchiveFormat.Text,
                        ViewPath = @"Os\Processes\WFP Callout Drivers",
                        NameSpace = _uniqueName,
                    };
                    processOutput.Archive(userData, this, message, poi, _uniqueName);
                }

                return CmdResult.Ok(null);
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled(null);
            }
            catch (Exception e)
            {
                e.LogDatabase(this, new ObjectName(),
                    Diag.Database.Models.DalreLin.SdCmdLog.Enums.LogType.Error, null, false);
                return CmdResult.ErrorExceptionReported(e.Message, false);
            }
        }
    }
}
