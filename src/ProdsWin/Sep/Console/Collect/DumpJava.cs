/*
 * Runs the console's data-collector batch file from its Tools folder, then archives the newest
 * Java heap dump and the newest Java thread dump found in the console's log folder. OnExecute
 * builds every path from the console's target directory and waits for the batch process. It goes
 * on to archiving only when the process exits with code zero. ArchiveDumpFiles is called twice
 * with the same ArchiveDbInfo, and SdArchiveFormat is switched between the calls, so the heap dump
 * is stored as gzip binary data and the thread dump as text. Cancellation and other exceptions
 * become canceled or error results.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using Diag.CmdLineCommands;
using Diag.Collect.Scripts;
using Diag.Collect.Win.Api;
using Diag.Database.Models.Network;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Diag.Script;
using LogType = Diag.Database.Models.DalreLin.SdCmdLog.Enums.LogType;

namespace Diag.Collect.Products.Win.Sep.Console.Collect
{
    public class DumpJava : Diag.Script.DbWriteCmd
    {
        public override string NameSpace => new ObjectName().Namespace;
        protected override string InitialTitle => "Dumping Endpoint Protection Console's Java Memory and Thread";

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                // The console install directory comes from the stored map, and both the batch file
                // path and the log directory are built from it.
                string sepConsoleDir = userData.DbConfig.DbData.SdMaps.Find("SepConsole.Dir.TargetDir");
                string binTools = Path.Combine(sepConsoleDir, "Tools");
                string jdbcScript = Path.Combine(binTools, "scm-datacollector.bat");

                CmdLineSdExe cmdLineSdExe = CmdLineSdExe.GetFromCmdLine(Properties.Current.CmdLine);
                ProcessInput processInput =  ProcessInput.CreateCollectProcess(jdbcScript, string.Empty, cmdLineSdExe);
                processInput.IsValidCertRequired = false;

                using (Execute execute = new Execute(processInput))
                {
                    ProcessOutput processOutput = execute.Run(null);
                    // A non-zero exit code ends the command here with an Ok result that carries
                    // the exit code and error output, so no dump files are archived in that case.
                    if (processOutput.ExitCode != 0)
                    {
                        return CmdResult.Ok($" Exit code: {processOutput.ExitCode}, ErrorOutput: {processOutput.ErrorOutput}");
                    }
                }


                ArchiveFileForDbWriteCmd archiveFileForDbWriteCmd = new ArchiveFileForDbWriteCmd(this, userData);
                ArchiveDbInfo archiveInfo = new ArchiveDbInfo
                {
                    Groups = new List<string> { "SepConsole.JavaDump"},
                    FamilyShortName = FamilyShortName,
                    ProductShortName = ProductShortName
                };

                string logDir = Path.Combine(sepConsoleDir, @"tomcat\logs");
                
                // The format must be set before each call because the same ArchiveDbInfo instance
                // is reused for both dumps.
                archiveInfo.SdArchiveFormat = SdArchiveFormat.BinaryDataGzFile;
                ArchiveDumpFiles(userData, message, archiveFileForDbWriteCmd, archiveInfo, logDir, "*JavaHeapDump.hprof");

                archiveInfo.SdArchiveFormat = SdArchiveFormat.TextFile;
                ArchiveDumpFiles(userData, message, archiveFileForDbWriteCmd, archiveInfo, logDir, "*JavaThreadDump.log");

                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (Exception ex)
            {
                ex.LogDatabase(this, new ObjectName(), LogType.Error);
                return CmdResult.ErrorExceptionReported(ex.Message);
            }
        }

        /*
         * Sort list of files and grab the first (latest) file and add to archive.
         */
        private void ArchiveDumpFiles(UserData userData, Message message, ArchiveFileForDbWriteCmd archiveFileForDbWriteCmd, ArchiveDbInfo archiveInfo, string logDir, string fileSearch)
        {
            // Only the top level of the log folder is searched; if the folder does not exist,
            // EnumerateFiles throws and OnExecute's catch reports an error.
            IEnumerable<string> dumpFiles = Directory.EnumerateFiles(logDir, fileSearch, SearchOption.TopDirectoryOnly);

            List<FileInfo> filesInTempFolder = new List<FileInfo>();

            foreach (string tempFile in dumpFiles)
            {
                // Cancellation is checked once per file, so a large folder can be abandoned
                // midway; the OperationCanceledException reaches OnExecute's catch.
                message.CheckCancellation();
                filesInTempFolder.Add(new FileInfo(tempFile));
            }

            // The newest file by last write time wins: with heap dumps written at 10:00 and 11:00,
            // only the 11:00 file is archived. No matching file means nothing is archived and no
            // error is raised.
            FileInfo latestFile = filesInTempFolder.OrderByDescending(f => f.LastWriteTime).FirstOrDefault();
            if (latestFile == null)
            {
                return;
            }

            archiveFileForDbWriteCmd.ArchiveFile(latestFile.FullName, archiveInfo, userData, ProductShortName);
        }

    }
}
