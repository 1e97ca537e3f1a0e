using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Diag.CmdLineCommands;
using Diag.Collect;
using Diag.Collect.BeforeProducts;
using Diag.Collect.Product;
using Diag.Collect.Products.Shared.DalreLin;
using Diag.Collect.Scripts;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Diag.Script;
using DynamicData;
using Xunit;
using static Diag.ProductName;

namespace Diag.Tests
{
    public class CollectionScriptTests
    {
        // The tool's own product, found by the development detection script (its other product, the OS, is
        // in ProdsWin, which is not here), runs its collection script the way a scan does (GetDbWrites,
        // then RunDbWrites2): the script's root names the product, so its collector runs and writes its
        // rows under DalreLin, not None.
        [Fact]
        public void ProductScriptRunsItsCollectorsUnderItsName()
        {
            var dir = Path.Combine(Path.GetTempPath(), "DiagTests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                var dbFilename = Path.Combine(dir, "scan." + DbConfig.Extension);
                var dbConfig = new DbConfig(dbFilename, new DatabaseTests.LinuxSystem());
                var userData = new UserData(dbFilename, new TempFolder(Path.Combine(dir, "Temp")), dir, CmdLineSdReboot.StateType.NotUsed) { DbConfig = dbConfig };
                var detectProducts = Resource.Load<DetectProducts>(Path.Combine(AppContext.BaseDirectory,
                    "../../../../../src/TorvaTor/Scripts/DetectTestProduct.xaml"));
                detectProducts.Init(userData);
                detectProducts.Detect();
                var product = Assert.Single(detectProducts.Convert(false));

                var runDbWrites = new RunDbWrites2();
                runDbWrites.Init(new Config(runDbWrites.Id, new Total(), userData, null!, CancellationToken.None, null!, new ConfigConcurrent(1, 1, 1)));
                runDbWrites.Enqueue(product.InstalledDbWrites.GetDbWrites(userData));
                runDbWrites.Run(true);
                dbConfig.FlushWriteQueue(null);

                using var realm = dbConfig.GetRealm();
                var cmd = Assert.Single(realm.All<SdCmd>().ToList(), c => c.Id == "Diag.Collect.Products.Shared.DalreLin.DalreLinServices");
                Assert.Equal("DalreLin", cmd.ProductShortNameStr);
                Assert.All(realm.All<SdCmdLog>().ToList(), l => Assert.Equal("DalreLin", l.ProductShortNameStr));
            }
            finally
            {
                try { Directory.Delete(dir, true); } catch (IOException) { }
            }
        }

        // A scan whose first product's collection script fails to load (its loader throws) still runs the
        // next product's collectors: DalreLin's collector writes its command row.
        [Fact]
        public void ScanRunsTheNextProductsCollectorsWhenOneProductsScriptFailsToLoad()
        {
            ReportsTests.InTempDir(dir =>
            {
                WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:9"); // the scan's pings stay on this machine
                var userData = ReportsTests.CreateScan(dir);
                var writes = new RunDbWrites2();
                writes.Init(new Config(writes.Id, new Total(), userData, new SourceCache<Message, int>(m => m.Id), CancellationToken.None, "en", new ConfigConcurrent(1, 1, 1)));
                var products = new List<Product>
                {
                    new ScriptFailsToLoadProd(),
                    new DalreLinProd(new SdProduct { ProductShortNameStr = "DalreLin", ProductTitle = "DalreLin", IsInstalled = true })
                };
                new CollectData2 { Products = products, UserData = userData, FirstRunDbWrites = writes, BeforeScanCmds = new List<DbWriteCmd>(), MessageCache = new SourceCache<Message, int>(m => m.Id) }.DoScan();

                using var realm = userData.DbConfig!.GetRealm();
                Assert.Contains(realm.All<SdCmd>().ToList(), c => c.Id == "Diag.Collect.Products.Shared.DalreLin.DalreLinServices");
            });
        }

        // Two products archive a log of the same name: each command keeps its own SdCmd row, under its
        // own product.
        [Fact]
        public void SameNamedCommandsOfTwoProductsKeepTheirOwnRows()
        {
            ReportsTests.InTempDir(dir =>
            {
                var dbFilename = Path.Combine(dir, "scan." + DbConfig.Extension);
                var dbConfig = new DbConfig(dbFilename, new DatabaseTests.LinuxSystem());
                var userData = new UserData(dbFilename, new TempFolder(Path.Combine(dir, "Temp")), dir, CmdLineSdReboot.StateType.NotUsed) { DbConfig = dbConfig };
                var runDbWrites = new RunDbWrites2();
                runDbWrites.Init(new Config(runDbWrites.Id, new Total(), userData, null!, CancellationToken.None, null!, new ConfigConcurrent(1, 1, 1)));
                var missing = Path.Combine(dir, "missing.log");
                runDbWrites.Enqueue(new ArchiveCmdFiles(SdArchiveFormat.Text, missing, "Logs") { Name = "Install.log", ProductShortName = ProductShortName.DalreLin });
                runDbWrites.Enqueue(new ArchiveCmdFiles(SdArchiveFormat.Text, missing, "Logs") { Name = "Install.log", ProductShortName = ProductShortName.MsftOs });
                runDbWrites.Run(true);
                dbConfig.FlushWriteQueue(null);

                using var realm = dbConfig.GetRealm();
                var cmds = realm.All<SdCmd>().ToList().Where(c => c.NameSpace == typeof(ArchiveCmdFiles).FullName);
                Assert.Equal(new[] { "DalreLin", "MsftOs" }, cmds.Select(c => c.ProductShortNameStr).OrderBy(p => p));
            });
        }

        // A script that names the same command twice runs it once; the second is logged as a duplicate.
        [Fact]
        public void ACommandNamedTwiceRunsOnce()
        {
            ReportsTests.InTempDir(dir =>
            {
                Properties.Current.DatabaseSystem = new DatabaseTests.LinuxSystem();
                var dbFilename = Path.Combine(dir, "scan." + DbConfig.Extension);
                var dbConfig = new DbConfig(dbFilename, new DatabaseTests.LinuxSystem());
                var userData = new UserData(dbFilename, new TempFolder(Path.Combine(dir, "Temp")), dir, CmdLineSdReboot.StateType.NotUsed) { DbConfig = dbConfig };
                var config = new Config(1, new Total(), userData, null!, CancellationToken.None, null!, new ConfigConcurrent(1, 1, 1));

                var first = new LoadXaml("Collect", "Diag.Collect.Scripts.None.xaml").Run(config);
                var second = new LoadXaml("Collect", "Diag.Collect.Scripts.None.xaml").Run(config);
                config.Wait(null);
                dbConfig.FlushWriteQueue(null);

                Assert.NotNull(first);
                Assert.Null(second);
                using var realm = dbConfig.GetRealm();
                Assert.Single(realm.All<SdCmdLog>().ToList(), l => l.Type == SdCmdLog.Enums.LogType.CmdDuplicate.ToString());
            });
        }

        // The user cancels the scan while the environment variables are collected: the command ends
        // Canceled, not in error.
        [Fact]
        public void EnvironmentVarsCanceledEndsCanceled()
        {
            ReportsTests.InTempDir(dir =>
            {
                WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:9"); // the scan's pings stay on this machine
                var userData = ReportsTests.CreateScan(dir);
                using var cancel = new CancellationTokenSource();
                cancel.Cancel();
                new EnvironmentVars().Run(SingleThreadedConfig(userData, cancel.Token));
                userData.FlushQueues(null);

                using var realm = userData.DbConfig!.GetRealm();
                Assert.Equal(Status.Canceled.ToString(), Assert.Single(realm.All<SdCmdCompleted>().ToList()).CompletedStatus);
            });
        }

        // Two commands that hold a slot for their children (IsCmdSync) each raise the limit by one while
        // they wait; once both are done, a single-threaded scan's (1, 1, 1) later commands run one at a time.
        [Fact]
        public void SyncCommandsGiveBackTheSlotsTheyRaised()
        {
            ReportsTests.InTempDir(dir =>
            {
                var config = SingleThreadedConfig(ReportsTests.CreateScan(dir));
                var counter = new RunningCounter();
                new CountedCmd(counter) { Name = "Sync1", IsCmdSync = true }.Run(config);
                new CountedCmd(counter) { Name = "Sync2", IsCmdSync = true }.Run(config);
                config.Wait(null);

                counter.Most = 0;
                for (var i = 0; i < 3; i++)
                    new CountedCmd(counter) { Name = "Cmd" + i }.Run(config);
                config.Wait(null);

                Assert.Equal(1, counter.Most);
            });
        }

        // A command with children that holds its slot for them (IsCmdSync) finishes on a single-threaded
        // scan: its children start while it waits on them, and the wait for the scan's commands returns.
        [Fact]
        public void SyncCommandsChildrenRunWhileItWaits()
        {
            ReportsTests.InTempDir(dir =>
            {
                var config = SingleThreadedConfig(ReportsTests.CreateScan(dir));
                var counter = new RunningCounter();
                var parent = new CountedCmd(counter) { Name = "Parent", IsCmdSync = true };
                parent.Cmds.Add(new CountedCmd(counter) { Name = "Child1" });
                parent.Cmds.Add(new CountedCmd(counter) { Name = "Child2" });
                parent.Run(config);

                Assert.True(System.Threading.Tasks.Task.Run(() => config.Wait(null)).Wait(TimeSpan.FromSeconds(10)));
                Assert.Equal(3, counter.Ran);
            });
        }

        // A scan's config that runs one command at a time (1, 1, 1).
        static Config SingleThreadedConfig(UserData userData, CancellationToken cancel = default) =>
            new Config(1, new Total(), userData, null!, cancel, null!, new ConfigConcurrent(1, 1, 1));

        class RunningCounter
        {
            public int Running, Most, Ran;
        }

        // Counts how many of its kind run at once.
        class CountedCmd : Cmd
        {
            readonly RunningCounter _counter;
            public CountedCmd(RunningCounter counter) { _counter = counter; }
            public override string NameSpace => "Diag.Tests.CountedCmd";
            public override Unique Unique => Unique.Name;

            protected override (Status, string message) OnRun(UserData userData, Message message)
            {
                var running = Interlocked.Increment(ref _counter.Running);
                lock (_counter) _counter.Most = Math.Max(_counter.Most, running);
                Thread.Sleep(200);
                Interlocked.Decrement(ref _counter.Running);
                Interlocked.Increment(ref _counter.Ran);
                return (Status.Ok, string.Empty);
            }
        }

        // An installed product whose collection script loader throws while its writers are read.
        class ScriptFailsToLoadProd : Product
        {
            public ScriptFailsToLoadProd() : base(new SdProduct { ProductShortNameStr = "DlpEnforce", ProductTitle = "DlpEnforce", IsInstalled = true }) { }
            public override LoadDbWriters InstalledDbWrites => new ThrowingLoader();
            public override void InitDbEntries(UserData userData) { }

            class ThrowingLoader : LoadDbWriters
            {
                protected override (Status, string message) OnRun(UserData userData, Message message) => throw new InvalidOperationException("script not readable");
            }
        }
    }
}
