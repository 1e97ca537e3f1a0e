/*
 * Plugs the SEP agent log readers into the LogFileParser framework. IsParser claims a view whose
 * product is a SEP agent and whose log type names one of the five supported logs. CreateDataTable
 * reads every archive of the view's sources into one table through a single SyLog instance.
 */
using Diag.Database.Models.DalreLin;
using Diag.Script;
using JetBrains.Annotations;
using System;
using System.Data;

namespace Diag.Ui.CustomControls.Parser.SepAgent
{
    public class SyLogParser : LogFileParser
    {
        public SyLogParser()
        {
        }

        public SyLogParser([NotNull] UserData userData, [NotNull] ViewLogFiles viewLogFiles)
            : base(userData, viewLogFiles)
        {
        }

        public override bool IsParser([NotNull] ViewLogFiles viewLogFiles)
        {
            if(!IsSepAgentLog(viewLogFiles.ProductShortName))
                return false;

            if(!Enum.TryParse(viewLogFiles.LogType, out Script.SepAgentLog.LogType logType))
                return false;

            switch(logType)
            {
                case Script.SepAgentLog.LogType.TrafficLog:
                case Script.SepAgentLog.LogType.PacketLog:
                case Script.SepAgentLog.LogType.SystemLog:
                case Script.SepAgentLog.LogType.SecurityLog:
                case Script.SepAgentLog.LogType.ProcessLog:
                    return true;
                default:
                    return false;
            }
        }

        public override LogFileParser Create([NotNull] UserData userData, [NotNull] ViewLogFiles viewLogFiles)
        {
            return new SyLogParser(userData, viewLogFiles);
        }

        /// <summary>
        /// One SyLog and its table serve all archives, so rows from each archive are appended in
        /// source order. An unparsable log type string leaves the enum's default value.
        /// </summary>
        public override DataTable CreateDataTable(string name)
        {
            try
            {
                Enum.TryParse(ViewLogFiles.LogType, out Script.SepAgentLog.LogType logType);
                SyLog log = SyLog.Create(logType, name, ViewLogFiles.ProductShortName);

                foreach(var source in ViewLogFiles.Sources)
                {
                    foreach (var sdArchive in source.GetSdArchive(UserData))
                    {
                        // A failure in one archive is logged and skipped, keeping any rows already
                        // added. A log type with no SyLog subclass fails here on every archive, so
                        // the result is null.
                        try
                        {
                            if(sdArchive == null)
                                continue;

                            var data = UserData.ArchiveReader.ReadAsBytes(sdArchive.ArchivePath, true);
                            log.Init(data);
                            if (log.IsValid)
                                log.UpdateDataTable();
                        }
                        catch (Exception ex)
                        {
                            LogFile.Current.Write(ex);
                            continue;
                        }
                    }
                }
                return log?.DataTable;
            }
            catch(Exception ex)
            {
                // Errors outside the per-archive loop give an empty table rather than an
                // exception.
                LogFile.Current.Write(ex);
                return new DataTable();
            }
        }
    }
}
