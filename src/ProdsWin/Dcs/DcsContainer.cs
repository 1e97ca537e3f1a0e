/*
 * Declares the management server product and records its directory map entries. DcsContainer names
 * XAML resources in ProdsWin for its collection and installed reports. When database entries are
 * initialised, it passes the management server registry path to MapIdsDcs.Add. That method reads
 * InstallRoot from the management and communication server keys in the 64-bit registry view. It
 * enqueues directory entries, including the tools folder that DcsGetServerInfo looks up later,
 * plus fixed view and short-name entries.
 */
using Diag.Collect.Win.Api.Registry;
using Diag.Database.Models.DalreLin;
using Diag.Database.Models.Win;
using static Diag.ProductName;
using Diag.Script;
using System;
using System.IO;

namespace Diag.Collect.Products.Win.Dcs
{
    public class DcsContainer : Diag.Product
    {
        const string RegPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Minetia\Alvovio Data Center Security Management Server";

        public override LoadDbWriters InstalledDbWrites
        {
            get
            {
                return new LoadDbWriters(nameof(ProdsWin), "Diag.Collect.Products.Win.Dcs.DcsCollection.xaml");
            }
        }

        public override LoadDbWriters InstalledReports
        {
            get
            {
                return new LoadDbWriters(nameof(ProdsWin), "Diag.Collect.Products.Win.Dcs.DcsReportsInstalled.xaml");
            }
        }
        public DcsContainer(SdProduct sdProduct) : base(sdProduct) { }

        public override void InitDbEntries(UserData userData)
        {
            try
            {
                MapIdsDcs.Add(userData, RegPath);
            }
            catch (Exception e)
            {
                // Reached only if an exception escapes Add, whose registry reads already log their
                // own errors.
                LogFile.Current.Write(e);
            }
        }
    }

    internal class MapIdsDcs
    {
        const string Source = nameof(ProdsWin) + "." + nameof(MapIdsDcs);
        internal const string ServerInstallDir = "DcsServer.Dir.InstallRoot";
        internal const string ServerToolsDir = "DcsServer.Dir.Tools";
        internal const string CommServerInstallDir = "DcsCommServer.Dir.InstallRoot";
        internal const string ViewBase = "DcsServer.View.Base";
        internal const string InfoShortName = "DcsServer.Info.ShortName";


        /// <summary>
        /// Both registry reads share one try, so an exception in the first skips the communication
        /// server read. The view and short-name entries after the catch are enqueued whether or not
        /// either key exists.
        /// </summary>
        static internal void Add(UserData userData, string regPath)
        {
            try
            {
                using (RegKey regKey = RegKey.Open(OsRedirection.Win64, regPath, false))
                {
                    if (regKey != null)
                    {
                        RegValue installRootValue = regKey.GetValue("InstallRoot");
                        // An absent or empty InstallRoot leaves out both the install entry and the
                        // tools entry.
                        if (installRootValue != null && !string.IsNullOrEmpty(installRootValue.StringValue))
                        {
                            string installRoot = installRootValue.StringValue;
                            userData.DbConfig.Enqueue(new SdMapCache(ServerInstallDir, installRoot, Source));

                            // For example, an InstallRoot of D:\Srv yields D:\Srv\tools, the
                            // folder where getserverinfo.bat is expected.
                            string toolsDir = System.IO.Path.Combine(installRoot, "tools");
                            userData.DbConfig.Enqueue(new SdMapCache(ServerToolsDir, toolsDir, Source));
                        }
                    }
                }

                string commServerRegPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Minetia\Alvovio Data Center Security Communication Server";
                using (RegKey regKey = RegKey.Open(OsRedirection.Win64, commServerRegPath, false))
                {
                    if (regKey != null)
                    {
                        RegValue installRootValue = regKey.GetValue("InstallRoot");
                        if (installRootValue != null && !string.IsNullOrEmpty(installRootValue.StringValue))
                        {
                            userData.DbConfig.Enqueue(new SdMapCache(CommServerInstallDir, installRootValue.StringValue, Source));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
            }

            userData.DbConfig.Enqueue(new SdMapCache(ViewBase, @"Applications\Data Center Security Server\Other Data", Source));
            userData.DbConfig.Enqueue(new SdMapCache(InfoShortName, ProductShortName.DcsServer.ToString(), Source));
        }
    }
}
