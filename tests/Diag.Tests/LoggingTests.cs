using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Diag.CmdLineCommands;
using Diag.Collect.LogProd;
using Diag.Collect.Win.LogCmds;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Xunit;
using Stage = Diag.Database.Models.DalreLin.SdLogCmd.Enums.StageType;
using StatusType = Diag.Database.Models.DalreLin.SdLogCmd.Enums.StatusType;

namespace Diag.Tests
{
    public class LoggingTests
    {
        // A logging command takes part in a pass when its stages hold every bit of the pass: one that
        // enables after the reboot and undoes at the end runs in both of those passes, and in the silent
        // run's Enable and Disable passes, but not before the reboot.
        [Fact]
        public void ActionRunsInThePassesItsCommandsHold()
        {
            var action = new LogAction(ProductName.ProductShortName.SepAgent, "Trace", "",
                new List<ILogCmd> { new TestLogCmd { LogStage = Stage.PostRebootWithEnableAndDisable } });

            Assert.True(action.IsForStage(Stage.DoPostReboot));
            Assert.True(action.IsForStage(Stage.DoDisable));
            Assert.True(action.IsForStage(Stage.Enable));
            Assert.True(action.IsForStage(Stage.Disable));
            Assert.False(action.IsForStage(Stage.DoPreReboot));
            Assert.False(new LogAction().IsForStage(Stage.Init));
        }

        // A stop linked to its start (as the network traces link "Stop tracing" to "Start tracing") runs when
        // the start went ahead with errors, as a trace that enabled some of its providers ends
        // (PassWithErrors), and is skipped when the start failed.
        [Fact]
        public void StopRunsAfterAStartThatWentAheadWithErrors()
        {
            StatusType StopAfter(StatusType startStatus)
            {
                var start = new TestLogCmd { LogStage = Stage.DoPostReboot, LogPurpose = "Start tracing" };
                start.LogRun(new LogCmdStatus { Stage = Stage.DoPostReboot, Status = startStatus });
                var stop = new ExecuteCmdWin(ProcessInput.CreateLinuxCmdProcess("/bin/true", ""), Stage.DoDisable, "Stop tracing") { LogCmdForErrorCheck = start };
                var status = new LogCmdStatus { Stage = Stage.DoDisable };
                stop.LogRun(status);
                return status.Status;
            }

            Assert.Equal(StatusType.Ok, StopAfter(StatusType.PassWithErrors));
            Assert.Equal(StatusType.Skipped, StopAfter(StatusType.Error));
        }

        // A silent sd-logging run enables the WSS agent's logging through LogSilent; asked for its log
        // product with isSilent, as LogSession does in that run, the agent hands back its logging actions.
        [Fact]
        public void WssAgentSilentLoggingGivesALogProduct()
        {
            ReportsTests.InTempDir(dir =>
            {
                var userData = ReportsTests.CreateScan(dir);
                var product = (Product)RebootStateTests.New("Wss.Agent.WssAgent", new SdProduct { ProductShortNameStr = "WssAgent", ProductTitle = "WSS Agent" });
                product.LogSilent(userData);

                var logProduct = product.GetLogProduct(userData, true);
                Assert.NotNull(logProduct);
                Assert.Contains(logProduct!.LogActions, a => a.LogCmds?.Count > 0);
            });
        }

        // The scan logs through the queue: while another writer holds the log file, the lines wait in the
        // queue and are written once the file is free again.
        [Fact]
        public void QueuedLinesAreWrittenAfterTheLogFileWasLocked()
        {
            ReportsTests.InTempDir(dir =>
            {
                var file = Path.Combine(dir, "scan.log");
                var log = new LogFile();
                log.Init(file, new CmdLine(Array.Empty<string>()), isEntriesQueued: true);
                log.IsWriting = true;
                using (new FileStream(file, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
                {
                    log.Write("while locked");
                    Thread.Sleep(1500);
                }
                log.Write("after the lock");
                log.Flush();

                var text = File.ReadAllText(file);
                Assert.Contains("while locked", text);
                Assert.Contains("after the lock", text);
            });
        }
    }
}
