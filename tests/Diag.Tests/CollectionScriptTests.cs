using System;
using System.IO;
using System.Linq;
using System.Threading;
using Diag.CmdLineCommands;
using Diag.Collect.Product;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Diag.Script;
using Xunit;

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
    }
}
