/*
 * Runs the last step of a WSS network trace. It checks the captured .etl file, converts it to
 * .pcapng by running the process given at construction, then queues archive commands for the
 * tunnel capture and for the converted or raw trace. The NetworkTrace it holds supplies every path
 * and option, and it is a JSON-included field so the command keeps it through serialization
 * between stages. Exceptions are recorded on the LogCmdStatus rather than thrown.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Serialization;
using Diag.Collect.LogProd;
using Diag.Collect.Product;
using Diag.Collect.Scripts;
using Diag.Collect.Win.LogCmds;
using Diag.Lib;
using Diag.Script;
using EnumsLogCmd = Diag.Database.Models.DalreLin.SdLogCmd.Enums;

namespace Diag.Collect.Products.Win.Wss
{
    /// <summary>
    /// Registers the type name used to serialize this command polymorphically as an ILogCmd.
    /// </summary>
    [SdJsonDerivedType(typeof(ConvertTraceCmd), "Diag.Collect.Products.Win.Wss.ConvertTraceCmd", typeof(ILogCmd))]
    public class ConvertTraceCmd : ExecuteCmdWin, IHasSdJsonDerivedType
    {
        /// <summary>
        /// Serialized with the command so the paths and options are still there when it is
        /// deserialized to run.
        /// </summary>
        [JsonInclude]
        private NetworkTrace _networkTrace;
        /// <summary>
        /// Same value as Names.WssTraceSession, the group CreateWssTraceView builds its view from.
        /// </summary>
        public const string ArchiveGroup = "Wss.TraceSession";

        public ConvertTraceCmd()
        {
        }

        /// <summary>
        /// Runs in the DoDisable stage; NetworkTrace.CreateCmds adds it after the stop-trace and
        /// PCAP-disable commands.
        /// </summary>
        public ConvertTraceCmd(ProcessInput processInput, NetworkTrace networkTrace)
            : base(processInput, EnumsLogCmd.StageType.DoDisable, "Convert Network Trace .etl to .pcapng")
        {
            _networkTrace = networkTrace;
        }

        protected override void OnLogRun(LogCmdStatus cmdStatus, Diag.Database.Models.DalreLin.SdLogCmdCache sdLogCmd)
        {
            try
            {
                // The trace view is queued before any check, so it is created even when the .etl
                // file is missing or empty.
                cmdStatus.DbWriteCmds.Add(new CreateWssTraceView());

                // The tunnel capture is archived whenever a PCAP command was configured, whether
                // or not conversion later succeeds.
                if (_networkTrace.Options.IsPcapCmd)
                {
                    // Always archived
                    AddToArchive(cmdStatus, _networkTrace.TunnelTrace);
                }

                // With no .etl file the status becomes Error and the converter is never started.
                if (!File.Exists(_networkTrace.EtlFile))
                {
                    sdLogCmd.Change = "Etl file does not exist: " + _networkTrace.EtlFile;
                    cmdStatus.Status = EnumsLogCmd.StatusType.Error;
                    return;
                }

                // Try to avoid crash
                FileInfo tryInfo = new FileInfo(_networkTrace.EtlFile);
                // An empty .etl is rejected the same way before conversion is attempted.
                if (tryInfo.Length == 0)
                {
                    sdLogCmd.Change = "Etl file has a size of 0: " + _networkTrace.EtlFile;
                    cmdStatus.Status = EnumsLogCmd.StatusType.Error;
                    return;
                }

                // Convert the Etl file to the pcapng file
                base.OnLogRun(cmdStatus, sdLogCmd);

                // Archives the .pcapng when conversion produced it and otherwise falls back to the
                // raw .etl, so the trace is still collected.
                AddToArchive(cmdStatus, File.Exists(_networkTrace.PcapngFile) ? _networkTrace.PcapngFile : _networkTrace.EtlFile);
            }
            catch (System.Exception e)
            {
                cmdStatus.Status = EnumsLogCmd.StatusType.Error;
                cmdStatus.Error = e.Message;
            }
        }

        /// <summary>
        /// Queues a raw-format archive of one file in the Wss.TraceSession group, named with the
        /// family prefix, e.g. WssServiceNetTrace.pcapng becomes Wss.WssServiceNetTrace.pcapng
        /// under TraceSessions\Wss.
        /// </summary>
        private void AddToArchive(LogCmdStatus cmdStatus, string file)
        {
            List<string> groups = new List<string> { ArchiveGroup };
            string fileName = Path.GetFileName(file);

            ArchiveCmdFiles cmd = new ArchiveCmdFiles(Diag.Database.Models.DalreLin.SdArchiveFormat.Raw, file, ArchiveDir)
            {
                ProductShortName = ProductName.ProductShortName.WssAgent,
                Groups = groups,
                Name = $"{FamilyName.FamilyShortName.Wss}.{fileName}"
            };

            cmdStatus.DbWriteCmds.Add(cmd);
        }

        private static string ArchiveDir = $"TraceSessions\\{FamilyName.FamilyShortName.Wss}";
    }
}
