/*
 * Stops a DLP Agent trace by running the given process through the ExecuteCmdWin base in the
 * DoDisable stage, then, only if that run succeeded, queues a 7-Zip archive of the trace file and
 * adds a view that lists archive groups.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Serialization;
using Diag.Lib;
using static Diag.Database.DbConfig;
using Diag.Database.Models.DalreLin;
using SdStages = Diag.Database.Models.DalreLin.SdLogCmd.Enums.StageType;
using Diag.Collect.Scripts;
using Diag.Collect.LogProd;
using Diag.Script;
using Diag.Collect.Win.LogCmds;
using static Diag.Database.Models.DalreLin.SdLogCmd.Enums;

namespace Diag.Collect.Products.Win.Dlp.Agent.LogCmds
{
    /// <summary> after stopping a trace: add the trace file to the archive </summary>
    [SdJsonDerivedType(typeof(StopTraceCmd), "Diag.Collect.Products.Win.Dlp.Agent.LogCmds.StopTraceCmd", typeof(ILogCmd))]
    public class StopTraceCmd : Diag.Collect.Win.LogCmds.ExecuteCmdWin, IHasSdJsonDerivedType
    {
        public StopTraceCmd()
        {
        }

        public StopTraceCmd(ProcessInput processInput, string traceFile) : base(processInput, SdStages.DoDisable, "Stop tracing") 
        {
            _traceFile = traceFile;
        }

        static string ArchiveDir = $"TraceSessions\\{Diag.ProductName.ProductShortName.DlpAgent}";
        /// <summary>
        /// The archive and the view share this group list, so the view lists the group the trace
        /// archive is placed in.
        /// </summary>
        static List<string> TraceGroups = new List<string> { "DlpAgent.TraceSession" };

        /// <summary>
        /// JsonInclude makes System.Text.Json serialize this non-public field, so the trace path is
        /// kept with the stored command.
        /// </summary>
        [JsonInclude]
        string _traceFile;

        protected override void OnLogRun(LogCmdStatus cmdStatus, SdLogCmdCache sdLogCmd)
        {
            try
            {
                base.OnLogRun(cmdStatus, sdLogCmd);

                // A failed stop keeps the status set by the base and adds neither archive nor
                // view.
                if (cmdStatus.Status != StatusType.Success)
                    return; //stop

                AddToArchive(cmdStatus, _traceFile);
                var view = new ViewArchiveGroups() { Groups = TraceGroups, ViewType = Database.Models.DalreLin.SdViewType.ArchiveGroups, Path = @"Applications\Data Loss Prevention\Agent\Files\Product Logging\Trace Session" };
                var sdView = view.AsSdView();
                cmdStatus.RealmObjects.Add(sdView);
            }
            catch (Exception e)
            {
                cmdStatus.Status = StatusType.Error;
                cmdStatus.Error = e.Message;
                LogFile.Current.Write(e);
            }
        }

        private void AddToArchive(LogCmdStatus cmdStatus, string file)
        {
            string fileEx = Path.GetFileName(file);
            // The archive entry is named from the product short name plus the file name, e.g.
            // trace C:\t\x.etl gives "<short name>.x.etl"; the archive is only queued on
            // DbWriteCmds here, not written.
            var javaFilesArchive = new ArchiveCmdFiles(
                Diag.Database.Models.DalreLin.SdArchiveFormat.SevenZip, file, ArchiveDir)
            {
                ProductShortName = Diag.ProductName.ProductShortName.DlpAgent,
                Groups = TraceGroups,
                Name = $"{Diag.ProductName.ProductShortName.DlpAgent}.{fileEx}"
            };
            cmdStatus.DbWriteCmds.Add(javaFilesArchive);
        }
    }
}
