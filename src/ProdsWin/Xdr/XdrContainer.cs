/*
 * Product entry for the XDR container: it names the XAML resources for installed collection and
 * reports, registers XDR and SEP blade map entries from the plug-in base registry key, and, when
 * installed, hides the plain Xdr short name from the product list.
 */
using System.Collections.Generic;
using Diag.Collect.Products.Win.Sep.Blade;
using Diag.Collect.Win.Detect;
using Diag.Wss;
using Diag.Database.Models.DalreLin;
using Diag.Script;

namespace Diag.Collect.Products.Win.Xdr
{
    public class XdrContainer : Diag.Product
    {
        public override LoadDbWriters InstalledDbWrites => 
            new LoadDbWriters("ProdsWin", "Diag.Collect.Products.Win.Xdr.XdrCollection.xaml");

        public override LoadDbWriters InstalledReports =>
            new LoadDbWriters("ProdsWin", "Diag.Collect.Products.Win.Xdr.XdrReportsInstalled.xaml");

        public XdrContainer(SdProduct sdProduct) : base(sdProduct)
        {
        }

        /// <summary>
        /// Both map sets share one base key; if the XDR mapping throws, the SEP blade maps are not
        /// added, and the error is only logged.
        /// </summary>
        public override void InitDbEntries(UserData userData)
        {
            try
            {
                string baseRegKey = DetectEasPlugin.GetBaseRegKey();

                MapIdsXdr.Add(userData, baseRegKey);
                MapIdsSepBlade.Add(userData, baseRegKey);
            }
            catch (System.Exception e)
            {
                LogFile.Current.Write(e);
            }
        }

        public override void DisableProducts(UserData userData, List<Diag.Product> products)
        {
            // When not installed nothing is hidden.
            if (!SdProduct.IsInstalled)
            {
                return;
            }

            try
            {
                List<string> shortNames = new List<string>
                {
                    ProductName.ProductShortName.Xdr.ToString()
                };

                // Exceptions while hiding are logged and not rethrown.
                DoNotDisplay(userData.DbConfig, shortNames, products);
            }
            catch (System.Exception e)
            {
                LogFile.Current.Write(e);
            }
        }
    }
}
