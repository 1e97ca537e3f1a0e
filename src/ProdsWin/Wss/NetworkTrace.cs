/*
 * Plans a network capture for WSS and related agents. The constructor fixes the .etl, .pcapng and
 * tunnel-capture paths in the private trace-sessions temp folder. CreateCmds then returns the
 * ordered commands that turn product PCAP logging on, start and stop a netsh trace, turn PCAP
 * logging off, wait, and convert the trace. Enable and start commands run in the DoPostReboot
 * stage, while stop, disable and convert run in DoDisable. The class is JSON-serializable because
 * ConvertTraceCmd carries it to the conversion step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Serialization;
using Diag.Collect.LogProd;
using Diag.Collect.Products.Win.Dlp.Agent.LogCmds;
using Diag.Collect.Win.LogCmds;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using EnumsSdLogCmd = Diag.Database.Models.DalreLin.SdLogCmd.Enums;

namespace Diag.Collect.Products.Win.Wss
{
    public class NetworkTrace
    {
        internal const string WssadExe = "wssad.exe";
        private const string FileName = "WssServiceNetTrace";
        private const string IdName = "NetworkCapture";
        private const string WssaInTunnelTrace = "WssaInTunnelTrace.pcap";

        /// <summary>
        /// These fields are not serialized; after deserialization only Options and the file paths
        /// are set, and those are all that ConvertTraceCmd reads.
        /// </summary>
        private readonly string _executionDir;
        private readonly string _netshExe;

        [JsonInclude]
        public NetworkTraceOptions Options { get; private set; }
        [JsonInclude]
        public string EtlFile { get; private set; }
        [JsonInclude]
        public string PcapngFile { get; private set; }
        [JsonInclude]
        public string TunnelTrace { get; private set; }

        [JsonConstructor]
        private NetworkTrace()
        {
        }

        public NetworkTrace(UserData userData, NetworkTraceOptions options)
        {
            Options = options;
            _executionDir = userData.ExecutionDir;
            string traceSessionsDir = userData.PrivateTemp.TraceSessionsDir;

            // All three outputs share one folder: WssServiceNetTrace.etl and
            // WssServiceNetTrace.pcapng sit beside WssaInTunnelTrace.pcap.
            EtlFile = Path.Combine(traceSessionsDir, $"{FileName}.etl");
            PcapngFile = Path.Combine(traceSessionsDir, $"{FileName}.pcapng");
            TunnelTrace = Path.Combine(traceSessionsDir, WssaInTunnelTrace);
            _netshExe = Path.Combine(Environment.SystemDirectory, "netsh.exe");
        }

        /// <summary>
        /// For a WSS agent the order is set PCAP path, netsh enable steps, control 170, start,
        /// stop, control 171, wait 5, convert. A SEP agent gets smc enable and disable in place of
        /// the control codes, and WSS cloud gets only start, stop and convert.
        /// </summary>
        public List<ILogCmd> CreateCmds()
        {
            // Parsed once and handed to every process command built below.
            var cmdLineSdExe = Diag.CmdLineCommands.CmdLineSdExe.GetFromCmdLine(Properties.Current.CmdLine);
            List<ILogCmd> cmds = new List<ILogCmd>();

            if(Options.IsPcapCmd)
            {
                cmds.Add(SetPcapPath(cmdLineSdExe));
            }

            if(Options.IsWssAgent || Options.IsWssBlade)
            {
                // The netsh preparation commands come from the DLP agent's trace code and run
                // before PCAP logging is enabled.
                List<ILogCmd> pre = Dlp.Agent.LogCmds.NetworkTrace.EnableNetsh(cmdLineSdExe, _netshExe);
                cmds.AddRange(pre);
                // Control code 170 goes with the enable title here and 171 with the disable title
                // below.
                cmds.Add(PcapWssAgent(170, isEnable: true));
            }

            if(Options.IsSepAgent)
            {
                cmds.Add(PcapSepAgent(isEnable: true, cmdLineSdExe));
            }

            ILogCmd startTrace = StartTrace(cmdLineSdExe);
            cmds.Add(startTrace);
            cmds.Add(StopTrace(startTrace, cmdLineSdExe));

            if (Options.IsWssAgent || Options.IsWssBlade)
            {
                cmds.Add(PcapWssAgent(171, isEnable: false));
            }

            if (Options.IsSepAgent)
            {
                cmds.Add(PcapSepAgent(isEnable: false, cmdLineSdExe));
            }

            if (Options.IsPcapCmd)
            {
                // Added only when a PCAP command ran, so the pause falls between the disable
                // commands and conversion.
                cmds.Add(new WaitCmd(5, EnumsSdLogCmd.StageType.DoDisable, "Wait for PCAP disable to complete"));
            }

            // Conversion is always last, after the trace has been stopped.
            cmds.Add(ConvertEtlToPcapng(cmdLineSdExe));

            return cmds;
        }

        private ILogCmd SetPcapPath(Diag.CmdLineCommands.CmdLineSdExe cmdLineSdExe)
        {
            LogFile.Current.Write($"NetworkTrace.SetPcapPath Options.IsSepAgent: {Options.IsSepAgent}, Options.ExeDir: {Options.ExeFile}");
            // Points the product at TunnelTrace, the file ConvertTraceCmd later archives.
            string args = $"-p \"pcapPath={TunnelTrace}\"";
            return new ExecuteCmdWin(ProcessInput.CreateCollectProcess(Options.ExeFile, args, cmdLineSdExe), EnumsSdLogCmd.StageType.DoPostReboot, "Set PCAP Path");
        }

        private ILogCmd PcapWssAgent(int control, bool isEnable)
        {
            // Enable runs in DoPostReboot and disable in DoDisable, the same stages as netsh start
            // and stop.
            EnumsSdLogCmd.StageType collectType = isEnable
                ? EnumsSdLogCmd.StageType.DoPostReboot
                : EnumsSdLogCmd.StageType.DoDisable;
            string title = isEnable
                ? "Enable PCAP logging"
                : "Disable PCAP logging";

            return new ServiceCommandCmd("wssad", control, collectType, title);
        }

        private ILogCmd StartTrace(Diag.CmdLineCommands.CmdLineSdExe cmdLineSdExe)
        {
            // capture=yes records packets and report=disabled skips netsh's report, writing the
            // trace to EtlFile.
            string args = $"trace start capture=yes report=disabled traceFile=\"{EtlFile}\"";
            return new ExecuteCmdWin(ProcessInput.CreateCollectProcess(_netshExe, args, cmdLineSdExe), EnumsSdLogCmd.StageType.DoPostReboot, "Start tracing");
        }

        private ILogCmd StopTrace(ILogCmd startTrace, Diag.CmdLineCommands.CmdLineSdExe cmdLineSdExe)
        {
            string args = $"trace stop";
            ExecuteCmdWin cmd = new ExecuteCmdWin(ProcessInput.CreateCollectProcess(_netshExe, args, cmdLineSdExe), EnumsSdLogCmd.StageType.DoDisable, "Stop tracing");
            cmd.LogCmdForErrorCheck = startTrace;
            return cmd;
        }

        private ILogCmd ConvertEtlToPcapng(Diag.CmdLineCommands.CmdLineSdExe cmdLineSdExe)
        {
            // etl2pcapng.exe is taken from the collector's execution directory; it is given the
            // input .etl and then the output .pcapng, both quoted so that paths with spaces work.
            string exe = Path.Combine(_executionDir, "etl2pcapng.exe");
            string args = $"\"{EtlFile}\" \"{PcapngFile}\"";
            // Passes this object so the convert command can still read the paths and options after
            // serialization.
            return new ConvertTraceCmd(ProcessInput.CreateCollectProcess(exe, args, cmdLineSdExe), this);
        }

        private ILogCmd PcapSepAgent(bool isEnable, Diag.CmdLineCommands.CmdLineSdExe cmdLineSdExe)
        {
            string args1 = isEnable
                ? $"-enable -pcap"
                : $"-disable -pcap";
            string title = isEnable
                ? $"Enable PCAP using SMC"
                : $"Disable PCAP using SMC";

            // Here Options.ExeFile is used as the folder that holds smc.exe.
            string smc = Path.Combine(Options.ExeFile, "smc.exe");
            EnumsSdLogCmd.StageType stageType = isEnable ? EnumsSdLogCmd.StageType.DoPostReboot : EnumsSdLogCmd.StageType.DoDisable;

            return new ExecuteCmdWin(ProcessInput.CreateCollectProcess(smc, args1, cmdLineSdExe), stageType, title);
        }
    }
}
