using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Diag.CmdLineCommands;
using Diag.Collect.LogProd;
using Diag.Collect.Scripts;
using Diag.Collect.Win.Lib;
using Diag.Collect.Win.Api.Registry;
using Diag.Collect.Win.LogCmds;
using Diag.Collect.Win.Ui.Wizards.Scan.Reproduce;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Database.Models.Win;
using Diag.Lib;
using Diag.Script;
using Xunit;
using Stage = Diag.Database.Models.DalreLin.SdLogCmd.Enums.StageType;

namespace Diag.Tests
{
    public class RebootStateTests
    {
        // ProdsWin is WPF and stays out of this folder: its logging commands load from its own build folder,
        // over this process's Collect and CollectWin.
        internal static readonly Assembly ProdsWin = new AssemblyLoadContext("ProdsWin").LoadFromAssemblyPath(Path.GetFullPath(Path.Combine(AppContext.BaseDirectory,
            "../../../../../src/ProdsWin/bin", new DirectoryInfo(AppContext.BaseDirectory).Parent!.Name, "net10.0-windows/ProdsWin.dll")));

        // As App registers the JSON types, before the first write: the options keep the first contract they build.
        static RebootStateTests()
        {
            foreach (var assembly in new[] { typeof(RebootCmd).Assembly, typeof(RegValueCmd).Assembly, ProdsWin })
            {
                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); } // ProdsWin's WPF types
                foreach (var type in types.Where(t => typeof(IHasSdJsonDerivedType).IsAssignableFrom(t)))
                    foreach (SdJsonDerivedTypeAttribute attr in type.GetCustomAttributes(typeof(SdJsonDerivedTypeAttribute), true))
                        Json.Add(attr);
            }
        }

        internal static object New(string type, params object[] args) => Activator.CreateInstance(ProdsWin.GetType("Diag.Collect.Products.Win." + type, true)!, args)!;

        // The wizard writes the chosen logging commands as JSON before the reboot (RebootData.Write) and
        // reads them after it (RebootData.Read), with the command types registered as App registers them.
        // Each command comes back with its values, and the passes after the reboot run the commands whose
        // stages hold them; the registry command restores the value it saved when enabling.
        // (The key saved beside the JSON uses a Windows key container, which this platform lacks.)
        [Fact]
        public void LoggingCommandsReadBackAfterTheRebootAndRunInTheirPasses()
        {
            var cmds = new List<ILogCmd>
            {
                new RebootCmd("Reboot"),
                new RegValueCmd(@"SOFTWARE\Trace", OsRedirection.w3264, new RegDword("Level", 7), Stage.PostRebootWithEnableAndDisable, "Trace level")
                    { RegValueOld = new RegString("Level", "old") },
                new ExecuteCmdWin(ProcessInput.CreateLinuxCmdProcess("/bin/true", "stop"), Stage.DoDisable, "Stop"),
            };
            var product = new LogProduct { ProductShortName = "SepAgent", LogActions = new List<LogAction> { new(ProductName.ProductShortName.SepAgent, "Trace", "", cmds) } };

            var json = new RebootData(new TimerOptions { IsUntilTimer = true, UntilTimer = 30 }, new List<LogProduct> { product }).ToJsonString();
            var back = json.FromJsonString<RebootData>(Json.SystemTextJsonVersion);

            Assert.Equal(30, back.TimerOptions.UntilTimer);
            var read = back.LogProducts.Single().LogActions.Single().LogCmds;
            Assert.True(back.LogProducts[0].IsRebootStageNeeded);
            var reg = Assert.IsType<RegValueCmd>(read[1]);
            Assert.Equal((@"SOFTWARE\Trace", "Level", 7, "old"), (reg.Key, reg.RegValue.Name, reg.RegValue.IntValue, reg.RegValueOld.StringValue));
            Assert.Equal("/bin/true", Assert.IsType<ExecuteCmdWin>(read[2]).ProcessInput.Executable);

            Assert.False(back.LogProducts[0].IsForStage(Stage.DoPreReboot));
            string InPass(Stage pass) => string.Join(",", read.Where(c => (c.LogStage & pass) == pass).Select(c => c.LogCmdName));
            Assert.Equal("RegValueCmd", InPass(Stage.DoPostReboot));
            Assert.Equal("RegValueCmd,ExecuteCmdWin", InPass(Stage.DoDisable));
        }

        // The products' commands that hold views or archive a stopped trace read back as themselves (a trace's
        // views, the CSAPI archive step's and the debug strings' view records, the DLP and WSS steps after the
        // trace stops, the DLP agent's SQL files), and their run after the reboot archives what it would have;
        // the tools password stays out of the plain JSON.
        [Fact]
        public void ProductCommandsReadBackWithWhatTheirRunArchives()
        {
            var dir = Directory.CreateTempSubdirectory().FullName;
            var userData = new UserData(Path.Combine(dir, "scan.realm"), new TempFolder(dir), dir, CmdLineSdReboot.StateType.NotUsed);
            var view = new ViewArchiveGroups { Path = @"Applications\Pe\CSAPI", Groups = new List<string> { "SpeServer.CsapiTrace" } }.AsSdView();
            var trace = new EtwTrace { Type = EtwTrace.TraceType.RebootLog, EtwGuids = new List<EtwGuid>(),
                Views = new List<ViewArchiveFiles> { new ViewByGroups { Path = @"Applications\Sep\Trace", Groups = new List<string> { "SepAgent.Wpp" } } } };
            dynamic wss = New("Wss.NetworkTraceOptions");
            wss.ShortName = ProductName.ProductShortName.Wss;
            var cmds = new List<ILogCmd>
            {
                new EtwTraceCmd(trace, "WPP Reboot Logging"),
                new ArchiveDirCmd(Stage.DoDisable, "CSAPI") { Dir = dir, RealmObjects = new List<IRealmObjectCache> { view } },
                new DebugStringsCmd(Stage.PostRebootWithEnableAndDisable, "Debug strings") { SdView = view },
                (ILogCmd)New("Dlp.Agent.LogCmds.StopTraceCmd", ProcessInput.CreateLinuxCmdProcess("/bin/true", ""), Path.Combine(dir, "edpa_netsh_logs.etl")),
                (ILogCmd)New("Wss.ConvertTraceCmd", ProcessInput.CreateLinuxCmdProcess("/bin/true", ""), New("Wss.NetworkTrace", userData, wss)),
                (ILogCmd)New("Dlp.Agent.LogCmds.ExecuteSqlOnAgentCmd", "debugOn.sql", "debugOff.sql", "Tools-Pw-1"),
            };
            var action = new LogAction(ProductName.ProductShortName.DlpAgent, "Logging", "", cmds);

            var json = new RebootData(new TimerOptions(), new List<LogProduct> { new() { ProductShortName = "DlpAgent", LogActions = new List<LogAction> { action } } }).ToJsonString();
            var back = json.FromJsonString<RebootData>(Json.SystemTextJsonVersion);

            Assert.DoesNotContain("Tools-Pw-1", json);
            Assert.Contains("debugOff.sql", json);
            Assert.Equal(json, back.ToJsonString());
            var read = back.LogProducts[0].LogActions[0].LogCmds;
            Assert.Equal(cmds.Select(c => c.GetType()), read.Select(c => c.GetType()));
            Assert.Equal("SepAgent.Wpp", Assert.IsType<ViewByGroups>(((EtwTraceCmd)read[0]).EtwTrace.Views.Single()).Groups.Single());
            string Archives(ILogCmd cmd)
            {
                var status = new LogCmdStatus(true, Stage.DoDisable, action, userData);
                cmd.LogRun(status);
                return string.Join(",", status.DbWriteCmds.Select(w => w is ArchiveCmdFiles f ? Path.GetFileName(f.File) : w.GetType().Name)
                    .Concat(status.RealmObjects.Select(v => v.Create()).OfType<SdView>().Select(v => v.Path)));
            }
            Assert.Equal(@"Applications\Pe\CSAPI", Archives(read[1]));
            Assert.Equal(@"edpa_netsh_logs.etl,Applications\Data Loss Prevention\Agent\Files\Product Logging\Trace Session", Archives(read[3]));
            Assert.Equal("CreateWssTraceView,WssaInTunnelTrace.pcap", Archives(read[4]));
            Directory.Delete(dir, true);
        }
    }
}
