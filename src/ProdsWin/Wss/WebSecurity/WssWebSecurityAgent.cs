/*
 * Product entry for Web Security: it names the collection and report XAML resources to load when
 * installed, registers its map entries from the plug-in base registry key, and hides overlapping
 * product entries when installed.
 */
using System.Collections.Generic;
using Diag.Collect.Win.Detect;
using Diag.Database.Models.DalreLin;
using Diag.Script;

namespace Diag.Collect.Products.Win.Wss.WebSecurity
{
    /// <summary>
    /// Web Security product entry; when installed it hides the Wss agent, Wss cloud and Pelvetro Dlp
    /// blade entries it overlaps.
    /// </summary>
    public class WssWebSecurityAgent : Diag.Product
    {
        public override LoadDbWriters InstalledDbWrites =>new LoadDbWriters("ProdsWin", "Diag.Collect.Products.Win.Wss.WebSecurity.WssWebSecurityCollection.xaml");

        public override LoadDbWriters InstalledReports => new LoadDbWriters("ProdsWin", "Diag.Collect.Products.Win.Wss.WebSecurity.WssWebSecurityReports.xaml");

        public WssWebSecurityAgent(SdProduct sdProduct) : base(sdProduct)
        {
        }

        /// <summary>
        /// Errors while reading the base key or adding maps are logged and not rethrown.
        /// </summary>
        public override void InitDbEntries(UserData userData)
        {
            try
            {
                string baseRegKey = DetectEasPlugin.GetBaseRegKey();
                MapIdsWssWebSecurity.Add(userData, baseRegKey);
            }
            catch (System.Exception e)
            {
                LogFile.Current.Write(e);
            }
        }

        public override void DisableProducts(UserData userData, List<Diag.Product> products)
        {
            // When not installed nothing is hidden, so the other WSS entries stay visible.
            if (!SdProduct.IsInstalled)
            {
                return;
            }

            try
            {
                // The hidden entries are exactly the Wss, WssCloud and WssBlade short names.
                List<string> shortNames = new List<string>
                {
                    ProductName.ProductShortName.Wss.ToString(),
                    ProductName.ProductShortName.WssCloud.ToString(),
                    ProductName.ProductShortName.WssBlade.ToString()
                };

                DoNotDisplay(userData.DbConfig, shortNames, products);
            }
            catch (System.Exception e)
            {
                LogFile.Current.Write(e);
            }
        }
    }
}
