/*
 * Describes the WSS blade agent product: the XAML files for its installed writers and reports, map
 * IDs added from a base registry key, the products it hides when installed, and a static registry
 * check for whether the blade is present. Registry and database work is wrapped so that exceptions
 * are written to the log file instead of escaping to the caller.
 */
using System;
using System.Collections.Generic;
using Diag.Script;
using Diag.Database.Models.DalreLin;
using Diag.Database.Models.Win;
using static Diag.ProductName;

namespace Diag.Collect.Products.Win.Wss.Blade
{
    // WssBladeComponent
    public class WssBladeAgent : Diag.Product
    {
        public override LoadDbWriters InstalledDbWrites => new LoadDbWriters("ProdsWin","Diag.Collect.Products.Win.Wss.Blade.WssBladeCollection.xaml");
        public override LoadDbWriters InstalledReports => new LoadDbWriters("ProdsWin","Diag.Collect.Products.Win.Wss.Blade.ReportsInstalled.xaml");

        public WssBladeAgent(SdProduct sdProduct) : base(sdProduct)
        {
        }

        // WssBladeComponent
        public override void InitDbEntries(UserData userData)
        {
            try
            {
                // The base key comes from the EAS plugin detection and is passed with the user
                // data to MapIdsWssBlade.
                var baseRegKey = Collect.Win.Detect.DetectEasPlugin.GetBaseRegKey();
                MapIdsWssBlade.Add(userData, baseRegKey);
            }
            catch (Exception e)
            {
                LogFile.Current.Write(e);
            }
        }

        /// <summary>
        /// An installed blade agent hides the agent and cloud products.
        /// </summary>
        public override void DisableProducts(UserData userData, List<Diag.Product> products)
        {
            // WssBladeComponent
            if (!SdProduct.IsInstalled) return;

            try
            {
                // No wss agent or cloud on clients
                var productNames = new List<string> { ProductShortName.WssAgent.ToString(), ProductShortName.WssCloud.ToString() };
                // Hiding is best effort: if DoNotDisplay throws, the exception is logged and both
                // products stay in the list.
                DoNotDisplay(userData.DbConfig, productNames, products);
            }
            catch (Exception e)
            {
                LogFile.Current.Write(e);
            }
        }

        // WssBladeComponent
        internal static bool IsInstalled()
        {
            // Either of the two agent platform registry paths counts as installed. When the first
            // key is found, the second is not checked.
            return IsInstalled("HKEY_LOCAL_MACHINE\\SOFTWARE\\Alvovio\\Alvovio Enterprise Agent\\public_opstate\\wss_blade")
                   || IsInstalled("HKEY_LOCAL_MACHINE\\SOFTWARE\\Alvovio\\Alvovio Endpoint Agent Platform\\public_opstate\\wss_blade");
        }

        private static bool IsInstalled(string path)
        {
            try
            {
                // The key is opened in the 64-bit registry view. A null key means the blade is
                // absent, and so does an exception, which is logged first.
                using (var regKey = Collect.Win.Api.Registry.RegKey.Open(OsRedirection.Key64, path))
                {
                    return regKey != null;
                }
            }
            catch (Exception e)
            {
                LogFile.Current.Write(e);
                return false;
            }
        }
    }
}
