/*
 * Registers log-parser views over the agent's AV and client logs. OnExecute builds one shared
 * source list of two archive directories and passes it to the AV, virus-and-spyware and
 * proactive-threat helpers. The network and client-management helpers build their own single-file
 * sources instead. Every helper goes through CreateViewLogFiles, which pairs a SepAgentLog log
 * type with a view path, and hands the result to Enqueue via AsSdView. Directory and file strings
 * keep their %SepAgent.Dir.…% placeholders, which this class does not expand.
 */
using System;
using System.Collections.Generic;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using static Diag.ProductName;
using Diag.Script;

namespace Diag.Collect.Products.Win.Sep.Agent.Collect
{
    public class SepAvLogViewer : DbWriteCmd
    {
        // av log directory
        private static readonly string AvLog = $@"{EpAgent.BaseView}\Parsed Logs\";

        // ClientUi directory
        private static readonly string ClientUi = $@"{EpAgent.BaseView}\Parsed Logs\Client UI\";

        public override string NameSpace => new ObjectName().Namespace;

        protected override string InitialTitle => "Creating views for SEP Agent Av logs";

        /// <summary>
        /// The helpers run in a fixed order, so an exception in one stops the later ones, and views
        /// already passed to Enqueue are not withdrawn by this method. Cancellation is reported as
        /// Canceled rather than as an error, and any other exception is logged to the database
        /// before its message is returned.
        /// </summary>
        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                // This one list object is passed to every view from the first three helpers, so
                // each of those views reads both directories.
                var sources = new List<LogFileSource>
                {
                    new LogFileArchivePath
                    {
                        Dir = @"%SepAgent.Dir.APPDATA%\Logs\AV"
                    },

                    new LogFileArchivePath
                    {
                        Dir = @"%SepAgent.Dir.SAVUSERLOGDIR%"
                    }
                };
                AddAvLogs(sources);
                AddVirusAndSpyware(sources);
                AddProactiveThreat(sources);
                AddNetwork(sources);
                AddAppHardening(sources);
                AddClientManagement(sources);
                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (Exception ex)
            {
                ex.LogDatabase(this);
                return CmdResult.ErrorExceptionReported(ex.Message);
            }
        }

        private void AddAvLogs(List<LogFileSource> sources)
        {
            // AvLog ends in a backslash, so the view path becomes {BaseView}\Parsed Logs\AV Logs
            // without an added separator.
            var viewLogFiles = CreateViewLogFiles(sources, SepAgentLog.LogType.AvLog, $"{AvLog}AV Logs");
            Enqueue(viewLogFiles.AsSdView());
        }

        private void AddVirusAndSpyware(List<LogFileSource> sources)
        {
            var path = @"Virus and Spyware Protection\";
            // Both ClientUi and path end in a backslash, giving for example {BaseView}\Parsed
            // Logs\Client UI\Virus and Spyware Protection\Scan Log.
            var viewLogFiles = CreateViewLogFiles(sources, SepAgentLog.LogType.VirusAndSpywareProtectionScan, $"{ClientUi}{path}Scan Log");
            Enqueue(viewLogFiles.AsSdView());
            viewLogFiles = CreateViewLogFiles(sources, SepAgentLog.LogType.VirusAndSpywareProtectionRisk, $"{ClientUi}{path}Risk Log");
            Enqueue(viewLogFiles.AsSdView());
            viewLogFiles = CreateViewLogFiles(sources, SepAgentLog.LogType.VirusAndSpywareProtectionSystem, $"{ClientUi}{path}System Log");
            Enqueue(viewLogFiles.AsSdView());
        }

        private void AddProactiveThreat(List<LogFileSource> sources)
        {
            var path = @"Proactive Threat Protection\";
            var viewLogFiles = CreateViewLogFiles(sources, SepAgentLog.LogType.ProactiveThreatProtectionThreat, $"{ClientUi}{path}Threat Log");
            Enqueue(viewLogFiles.AsSdView());
            viewLogFiles = CreateViewLogFiles(sources, SepAgentLog.LogType.ProactiveThreatProtectionSystem, $"{ClientUi}{path}System Log");
            Enqueue(viewLogFiles.AsSdView());
        }

        private void AddNetwork(List<LogFileSource> sources)
        {
            var path = @"Network and Host Exploit Mitigation\";
            // Reassigning the parameter replaces only the local reference. The caller's shared
            // directory list is untouched, and this view reads only tralog.log.
            sources = new List<LogFileSource>
            {
                new LogFileArchiveFile
                {
                    File = @"%SepAgent.Dir.APPDATA%\Logs\tralog.log"
                }
            };
            var viewLogFiles = CreateViewLogFiles(sources, SepAgentLog.LogType.NetworkAndHostExploitMitigation, $"{ClientUi}{path}Traffic Log");
            Enqueue(viewLogFiles.AsSdView());
            // A fresh list again, so the packet view reads only rawlog.log and does not share the
            // traffic view's source.
            sources = new List<LogFileSource>
            {
                new LogFileArchiveFile
                {
                    File = @"%SepAgent.Dir.APPDATA%\Logs\rawlog.log"
                }
            };
            viewLogFiles = CreateViewLogFiles(sources, SepAgentLog.LogType.TrafficPacket, $"{ClientUi}{path}Packet Log");
            Enqueue(viewLogFiles.AsSdView());
        }

        private void AddAppHardening(List<LogFileSource> sources)
        {
        }

        private void AddClientManagement(List<LogFileSource> sources)
        {
            var path = @"Client Management\";
            // Same pattern as AddNetwork: each client-management view gets its own one-file source
            // list, seclog.log for the security view and syslog.log for the system view.
            sources = new List<LogFileSource>
            {
                new LogFileArchiveFile
                {
                    File = @"%SepAgent.Dir.APPDATA%\Logs\seclog.log"
                }
            };
            var viewLogFiles = CreateViewLogFiles(sources, SepAgentLog.LogType.ClientManagementSecurity, $"{ClientUi}{path}Security Log");
            Enqueue(viewLogFiles.AsSdView());
            sources = new List<LogFileSource>
            {
                new LogFileArchiveFile
                {
                    File = @"%SepAgent.Dir.APPDATA%\Logs\syslog.log"
                }
            };
            viewLogFiles = CreateViewLogFiles(sources, SepAgentLog.LogType.ClientManagementSystem, $"{ClientUi}{path}System Log");
            Enqueue(viewLogFiles.AsSdView());
        }

        private ViewLogFiles CreateViewLogFiles(List<LogFileSource> sources, SepAgentLog.LogType logType, string path)
        {
            // LogType is stored as the enum member's name via ToString; for example,
            // SepAgentLog.LogType.AvLog becomes "AvLog". Path is the full view path built by the
            // caller.
            return new ViewLogFiles
            {
                ViewType = SdViewType.LogFileParser,
                Path = path,
                ProductShortName = ProductShortName.SepAgent,
                LogType = logType.ToString(),
                Sources = sources
            };
        }
    }
}
