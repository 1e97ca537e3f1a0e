/*
 * Builds the netsh command sequence for a network trace. CreateCmds returns, in order: two
 * preparation commands that start and stop a capture trace, a command that starts a trace for a
 * fixed provider list into an .etl file in the private trace sessions directory, and a
 * StopTraceCmd that ends it. The first three run in the DoPostReboot stage, and the stop command
 * is linked to the start command through LogCmdForErrorCheck.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using Diag.CmdLineCommands;
using Diag.Collect.LogProd;
using Diag.Collect.Win.LogCmds;
using static Diag.Database.Models.DalreLin.SdLogCmd;
using Diag.Lib;
using Diag.Database.Models.DalreLin;

namespace Diag.Collect.Products.Win.Dlp.Agent.LogCmds
{
    internal class NetworkTrace
    {
        private const string NetshExe = "netsh.exe";
        private const string FileName = "edpa_netsh_logs.etl";
        /// <summary>
        /// Each entry becomes one provider clause in the start arguments built by CreateProviders.
        /// </summary>
        private static List<string> _providers = new()
        {
            "3D303C15-A900-4F93-8C69-6765435619AA",
            "12BFE6C1-6C41-45C8-9645-CDB055971771", 
            "91749D7B-F9AD-406E-942D-86F805D4EEAD", 
            "DC1E3594-42F2-491B-B314-80781CD7213C", 
        };

        /// <summary>
        /// netsh is resolved from the Windows system directory by full path rather than looked up
        /// on the search path.
        /// </summary>
        private readonly string _netshExe;
        private string _etlFile;

        public NetworkTrace(UserData userData)
        {
            _netshExe = Path.Combine(System.Environment.SystemDirectory, NetshExe);
            var tempDir = userData.PrivateTemp.TraceSessionsDir;
            _etlFile = Path.Combine(tempDir, FileName);
        }

        public List<ILogCmd> CreateCmds()
        {
            var cmds = new List<ILogCmd>();
            var cmdLineSdExe = CmdLineSdExe.GetFromCmdLine(Properties.Current.CmdLine);
            var netshCmds = EnableNetsh(cmdLineSdExe, _netshExe);
            cmds.AddRange(netshCmds);

            var traceStartCmd = StartTrace(cmdLineSdExe);
            cmds.Add(traceStartCmd);
            
            // The start command is passed in so the stop command's error-check link points at the
            // same instance added just before it.
            cmds.Add(StopTrace(traceStartCmd, cmdLineSdExe));
            
            return cmds;
        }

        private ILogCmd StartTrace(CmdLineSdExe cmdLineSdExe)
        {
            string providers = CreateProviders();
            // With providers A and B the arguments read "trace start provider={A} level=0xf
            // keywords=0xff provider={B} level=0xf keywords=0xff tracefile=" followed by the .etl
            // path.
            var netshArgs = $"trace start {providers} tracefile={_etlFile}";
            return new ExecuteCmdWin(ProcessInput.CreateCollectProcess(_netshExe, netshArgs, cmdLineSdExe),
                SdLogCmd.Enums.StageType.DoPostReboot, "Start tracing");
        }

        private ILogCmd StopTrace(ILogCmd startTrace, CmdLineSdExe cmdLineSdExe)
        {
            var netshArgs = $"trace stop";
            var cmdNetStopTrace = new StopTraceCmd(
                    ProcessInput.CreateCollectProcess(_netshExe, netshArgs, cmdLineSdExe), _etlFile);
            cmdNetStopTrace.LogCmdForErrorCheck = startTrace;
            return cmdNetStopTrace;
        }

        private string CreateProviders()
        {
            var sb = new StringBuilder();
            foreach (var provider in _providers)
            {
                if (sb.Length > 0)
                {
                    sb.Append(" ");
                }
                // In an interpolated string a doubled brace is a literal, so the triple braces
                // wrap the GUID in single braces, for example provider={3D30...}.
                sb.Append($"provider={{{provider}}} level=0xf keywords=0xff");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Static and given the netsh path as a parameter, so callers can build the preparation
        /// pair without a NetworkTrace instance. It returns a start with capture=yes maxsize=1
        /// report=disabled followed by a stop, both sharing one description.
        /// </summary>
        internal static List<ILogCmd> EnableNetsh(CmdLineSdExe cmdLineSdExe, string netshExe)
        {
            var cmds = new List<ILogCmd>();

            var processInput = ProcessInput.CreateCollectProcess(netshExe, $"trace start capture=yes maxsize=1 report=disabled",
                cmdLineSdExe);
            cmds.Add(new ExecuteCmdWin(processInput, SdLogCmd.Enums.StageType.DoPostReboot, 
                "Prepare netsh for tracing"));
            
            // This stop ends the preparation trace before StartTrace issues its own start.
            processInput =ProcessInput.CreateCollectProcess(netshExe, $"trace stop", cmdLineSdExe);
            cmds.Add(new ExecuteCmdWin(processInput, SdLogCmd.Enums.StageType.DoPostReboot, 
                "Prepare netsh for tracing"));
            
            return cmds;
        }
    }
}
