/*
 * Runs two empty silent scans one after the other, each saved with the same sd-dest folder and
 * file name, and checks that the saved zip ends up holding only the second run. The process-wide
 * Properties.Current values and the command line are set once before the loop. Each pass builds
 * its own UserData, write runner and CollectData2 and scans with no products before saving.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Threading;
using Diag.CmdLineCommands;
using Diag.Collect;
using Diag.Database;
using Diag.Lib;
using Diag.Script;
using DynamicData;
using Xunit;

namespace Diag.Tests
{
    public class SavingTests
    {
        // Two silent runs, each as Silent.DetectionCompleted joins it (CollectData2.DoScan, then UserData.Save
        // with the sd-dest folder and "--file NAME" + ".sdz3"), save into one folder: NAME holds the second.
        [Fact]
        public void SilentRunSavedTwiceLeavesTheNamedFileHoldingTheSecondRun()
        {
            var dir = Path.Combine(Path.GetTempPath(), "DiagTests." + Guid.NewGuid().ToString("N"));
            var dest = Path.Combine(dir, "dest");
            Directory.CreateDirectory(dest);
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:9"); // the scan's pings stay on this machine
            Telemetry.Properties.Current.MachineId = "Test";
            Properties.Current.BaseDir = dir;
            Properties.Current.DatabaseSystem = new DatabaseTests.LinuxSystem();
            // The sd-s and sd-dest commands are added before Init, and the test later reads the
            // --dir and --file values back from sd-dest.
            var cmdLine = new CmdLine(new[] { "sd-s", "sd-dest", "--dir", dest, "--file", "NAME" });
            cmdLine.Commands.AddRange(new CmdLineCommand[] { new CmdLineSdSilent("sd-s"), new CmdLineSdDest("sd-dest") });
            cmdLine.Init();
            Properties.Current.CmdLine = cmdLine;
            var sdDest = cmdLine.FindCommand<CmdLineSdDest>("sd-dest");
            try
            {
                foreach (var run in new[] { "first", "second" })
                {
                    // Each run gets its own database file and temp folder under dir, so the two
                    // scans share nothing but the process-wide state.
                    var userData = new UserData(Path.Combine(dir, run + ".realm"), new TempFolder(Path.Combine(dir, run)), dir, CmdLineSdReboot.StateType.NotUsed).CreateForWrite();
                    var writes = new RunDbWrites2();
                    writes.Init(new Config(writes.Id, new Total(), userData, new SourceCache<Message, int>(m => m.Id), CancellationToken.None, "en", new ConfigConcurrent(1, 1, 1)));
                    userData.EnableQueues();
                    new CollectData2 { Products = new List<Product>(), UserData = userData, FirstRunDbWrites = writes, BeforeScanCmds = new List<DbWriteCmd>(), MessageCache = new SourceCache<Message, int>(m => m.Id) }.DoScan();
                    // Both passes save to dest/NAME.sdz3, so the second save must replace the
                    // first rather than add a second file or entry.
                    userData.Save(sdDest.Dir, sdDest.Filename + ".sdz3");
                }

                using var zip = ZipFile.OpenRead(Path.Combine(dest, "NAME.sdz3"));
                // The one entry bears the second run's name, which shows the first run's content
                // was not kept beside it.
                Assert.Equal("second.sdz3", Assert.Single(zip.Entries).Name);
            }
            finally
            {
                // Deletion errors are swallowed so that a file still held open cannot fail the
                // test after its asserts.
                try { Directory.Delete(dir, true); } catch (IOException) { }
            }
        }
    }
}
