using System;
using System.IO;
using System.Linq;
using Diag.CmdLineCommands;
using Diag.Collect.Product;
using Diag.Database;
using Diag.Lib;
using Xunit;

namespace Diag.Tests
{
    public class DetectionTests
    {
        // The detection script is XAML loaded as the program loads it; a product whose detection is
        // skipped counts as installed, one with no detector is not, and each becomes its product class.
        [Fact]
        public void ScriptDetectsAndBuildsItsProducts()
        {
            var dir = Path.Combine(Path.GetTempPath(), "DiagTests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                var script = Path.Combine(dir, "Detect.xaml");
                File.WriteAllText(script,
                    "<DetectProducts xmlns=\"clr-namespace:Diag.Collect.Product;assembly=Collect\">" +
                    "<DetectProduct ProductShortName=\"DalreLin\" ProductTitle=\"DalreLin\" FamilyShortName=\"DalreLin\" FamilyTitle=\"DalreLin\"" +
                    " ProductType=\"Product\" IsDetectionSkipped=\"True\" InitFileResource=\"ProdsShared:Diag.Collect.Products.Shared.DalreLin.DalreLinProd\" />" +
                    "<DetectProduct ProductShortName=\"OracleDb\" ProductTitle=\"Oracle\" FamilyShortName=\"None\" FamilyTitle=\"Oracle\" ProductType=\"Product\" />" +
                    "</DetectProducts>");
                var dbFilename = Path.Combine(dir, "scan." + DbConfig.Extension);
                var userData = new UserData(dbFilename, new TempFolder(Path.Combine(dir, "Temp")), dir, CmdLineSdReboot.StateType.NotUsed)
                {
                    DbConfig = new DbConfig(dbFilename, new DatabaseTests.LinuxSystem())
                };

                var detectProducts = Resource.Load<DetectProducts>(script);
                detectProducts.Init(userData);
                detectProducts.Detect();
                var products = detectProducts.Convert(false);

                Assert.Equal(new[] { true, false }, detectProducts.Products.Select(p => p.IsInstalled));
                Assert.Equal("DalreLinProd", Assert.Single(products).GetType().Name);
            }
            finally
            {
                try { Directory.Delete(dir, true); } catch (IOException) { }
            }
        }
    }
}
