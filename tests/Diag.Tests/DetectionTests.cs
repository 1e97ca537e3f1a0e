using System;
using System.IO;
using System.Linq;
using Diag.CmdLineCommands;
using Diag.Collect.Product;
using Diag.Database;
using Diag.Database.Models.DalreLin;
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
                var (detectProducts, products, _) = Detect(dir,
                    "<DetectProduct ProductShortName=\"DalreLin\" ProductTitle=\"DalreLin\" FamilyShortName=\"DalreLin\" FamilyTitle=\"DalreLin\"" +
                    " ProductType=\"Product\" IsDetectionSkipped=\"True\" InitFileResource=\"ProdsShared:Diag.Collect.Products.Shared.DalreLin.DalreLinProd\" />" +
                    "<DetectProduct ProductShortName=\"OracleDb\" ProductTitle=\"Oracle\" FamilyShortName=\"None\" FamilyTitle=\"Oracle\" ProductType=\"Product\" />");

                Assert.Equal(new[] { true, false }, detectProducts.Products.Select(p => p.IsInstalled));
                Assert.Equal("DalreLinProd", Assert.Single(products).GetType().Name);
            }
            finally
            {
                try { Directory.Delete(dir, true); } catch (IOException) { }
            }
        }

        // XDR detected installed hides the other entry it overlaps, not itself: after every product's
        // DisableProducts, as DetectService runs them (its Start goes on to send a status ping, so it is
        // not run here), XDR and its row stay displayed and enabled, which puts it in the scanned products.
        // ProdsWin is WPF: its product class comes from the ProdsWin that RebootStateTests loads from its build folder.
        [Fact]
        public void InstalledXdrStaysInTheScannedProducts()
        {
            var dir = Path.Combine(Path.GetTempPath(), "DiagTests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Resource.ResourceAssemblies = new() { RebootStateTests.ProdsWin };
            Resource.IsResourceAssemblies = true;
            try
            {
                var (_, products, userData) = Detect(dir,
                    "<DetectProduct ProductShortName=\"EndpointXDR\" ProductTitle=\"Endpoint Security XDR\" FamilyShortName=\"Xdr\" FamilyTitle=\"XDR\"" +
                    " ProductType=\"Product\" IsDetectionSkipped=\"True\" InitFileResource=\"ProdsWin:Diag.Collect.Products.Win.Xdr.XdrContainer\" />");
                foreach (var product in products)
                    product.DisableProducts(userData, products);

                var xdr = Assert.Single(products).SdProduct;
                Assert.Equal((true, true, false), (xdr.IsInstalled, xdr.IsDisplayed, xdr.IsDisabled));
                using var realm = userData.DbConfig.GetRealm();
                var row = realm.Find<SdProduct>("EndpointXDR")!;
                Assert.Equal((true, true, false), (row.IsInstalled, row.IsDisplayed, row.IsDisabled));
            }
            finally
            {
                Resource.IsResourceAssemblies = false;
                Resource.ResourceAssemblies = null;
                try { Directory.Delete(dir, true); } catch (IOException) { }
            }
        }

        // Loads a detection script of these entries as the program loads it, detects, and builds the products.
        static (DetectProducts, System.Collections.Generic.List<Diag.Product>, UserData) Detect(string dir, string entries)
        {
            var script = Path.Combine(dir, "Detect.xaml");
            File.WriteAllText(script, "<DetectProducts xmlns=\"clr-namespace:Diag.Collect.Product;assembly=Collect\">" + entries + "</DetectProducts>");
            var dbFilename = Path.Combine(dir, "scan." + DbConfig.Extension);
            var userData = new UserData(dbFilename, new TempFolder(Path.Combine(dir, "Temp")), dir, CmdLineSdReboot.StateType.NotUsed)
            {
                DbConfig = new DbConfig(dbFilename, new DatabaseTests.LinuxSystem())
            };

            var detectProducts = Resource.Load<DetectProducts>(script);
            detectProducts.Init(userData);
            detectProducts.Detect();
            return (detectProducts, detectProducts.Convert(false), userData);
        }
    }
}
