/*
 * Registers the endpoint Data Security product. It names the embedded collection and report
 * scripts, maps install folders during setup, and offers a single log-level action. InitDbEntries
 * finds the base registry key and passes it to MapIdsDspm.Add, which reads PathExpansionMap values
 * and enqueues folder map entries into the user's DbConfig. GetLogProduct wraps one
 * DspmSetLogLevelCmd in a LogAction. LogEnableDisable only toggles IsLoggingEnabled, so the actual
 * level change is left to that command.
 */
using Diag.Collect.LogProd;
using Diag.Collect.Win.Api.Registry;
using Diag.Collect.Win.Detect;
using Diag.Database;
using Diag.Database.Models.Win;
using static Diag.ProductName;
using Diag.Script;
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using Diag.Database.Models.DalreLin;
using System.IO;
using Diag.Lib;
using RegValue = Diag.Collect.Win.Api.Registry.RegValue;
using Diag.Collect.Products.Win.Dspm.LogCmds;

namespace Diag.Collect.Products.Win.Dspm
{
	public class DspmContainer : Diag.Product
    {
        public override bool HasLoggingUi { get => true; }
        public override bool HasLoggingOptionsUi { get => false; }

        public override LoadDbWriters InstalledDbWrites
        {
            get
            {
                return new LoadDbWriters(nameof(ProdsWin), "Diag.Collect.Products.Win.Dspm.DspmCollection.xaml");
            }
        }

        public override LoadDbWriters InstalledReports
        {
            get
            {
                return new LoadDbWriters(nameof(ProdsWin), "Diag.Collect.Products.Win.Dspm.DspmReportsInstalled.xaml");
            }
        }
        public DspmContainer(SdProduct sdProduct) : base(sdProduct) { }

        public override void InitDbEntries(UserData userData)
        {
            try
            {
                // If finding the base key throws, MapIdsDspm.Add is never called, so not even its
                // view and short-name entries are enqueued; the error is only logged.
                string baseRegKey = DetectEasPlugin.GetBaseRegKey(); 
                MapIdsDspm.Add(userData, baseRegKey);
            }
            catch (Exception e)
            {
                LogFile.Current.Write(e);
            }
        }
        /// <summary>
        /// Only flips the flag; no logging command runs here.
        /// </summary>
        public override void LogEnableDisable(UserData userData)
        {
            IsLoggingEnabled = !IsLoggingEnabled;
        }

        public override LogProduct GetLogProduct(UserData userData, bool isSilent)
        {
	        // The action id is the enum name plus a suffix, giving "EndpointDspm.SetLogLevel", and
	        // the same enum text fills ProductShortName below.
	        ProductShortName curProdShortName = ProductShortName.EndpointDspm;
	        var setLogLevelCmd = new DspmSetLogLevelCmd();
	        var curLogAction = new LogAction(curProdShortName, $"{curProdShortName}.SetLogLevel", "Data Security log level (FINEST while reproducing, reset to INFO afterwards)",
		        new List<ILogCmd> { setLogLevelCmd });

	        // ProductTitle comes from the SdProduct given to the constructor, while the short name
	        // is always the EndpointDspm enum text.
	        return new LogProduct
	        {
		        ProductTitle = SdProduct.ProductTitle,
		        ProductShortName = curProdShortName.ToString(),
		        LogUi = "Data Security agent log level set to FINEST during reproduce and reset to INFO after collection.",
		        LogActions = new List<LogAction> { curLogAction }
	        };
        }
    }

    internal class MapIdsDspm
    {
        /// <summary>
        /// Tags every map entry with its origin; nameof yields plain identifiers, so the value is
        /// "ProdsWin.MapIdsDspm".
        /// </summary>
        const string Source = nameof(ProdsWin) + "." + nameof(MapIdsDspm);
        internal const string DspmDefsBaseDir = "EndpointDspm.Dir.DefsBase";
        internal const string BladePluginsDir = "EndpointDspm.Dir.BladePlugins";
        internal const string ServicePluginsDir = "EndpointDspm.Dir.ServicePlugins";
        internal const string ViewBase = "EndpointDspm.View.Base";
        internal const string InfoShortName = "EndpointDspm.Info.ShortName";


        /// <summary>
        /// Values are read from PathExpansionMap under the base key; any failure is logged and the
        /// view and short-name entries are still added.
        /// </summary>
        static internal void Add(UserData userData, string baseRegKey)
        {
            try
            {
                // Values are read from the Win64 registry view, e.g. base key K gives K\Common
                // Client\PathExpansionMap; when the key can't be opened no folder entries are
                // added.
                using (RegKey regKey = RegKey.Open(OsRedirection.Win64, baseRegKey + @"\Common Client\PathExpansionMap", false))
                {
                    if (regKey != null)
                    {
                        RegValue DspmBladePathValue = regKey.GetValue("DspmBladeDefsDir");
                        if (DspmBladePathValue != null)
                        {
	                        // The defs base is the parent of DspmBladeDefsDir, e.g.
	                        // "C:\D\defs\blade" gives "C:\D\defs".
	                        string dspmDefsBaseDir= Path.GetDirectoryName(DspmBladePathValue.StringValue);
							userData.DbConfig.Enqueue(new SdMapCache(DspmDefsBaseDir, dspmDefsBaseDir, Source));
                        }
                        
                        // APPDATA is read independently of DspmBladeDefsDir, so either group of
                        // entries can be added without the other.
                        RegValue appDataValue = regKey.GetValue("APPDATA");
                        if (appDataValue != null)
                        {
	                        // Both plugin folders sit under APPDATA\sef\plugins, e.g. "C:\A" gives
	                        // "C:\A\sef\plugins\dspm_blade".
	                        var pluginsDir = Path.Combine(appDataValue.StringValue, @"sef\plugins");
					        string bladePluginsDir = Path.Combine(pluginsDir, @"dspm_blade");
					        userData.DbConfig.Enqueue(new SdMapCache(BladePluginsDir, bladePluginsDir, Source));

					        string servicePluginsDir = Path.Combine(pluginsDir, @"dspm_service");
					        userData.DbConfig.Enqueue(new SdMapCache(ServicePluginsDir, servicePluginsDir, Source));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogFile.Current.Write(e);
            }
            
            userData.DbConfig.Enqueue(new SdMapCache(ViewBase, @"Applications\Data Security\Other Data", Source));
            userData.DbConfig.Enqueue(new SdMapCache(InfoShortName, ProductShortName.EndpointDspm.ToString(), Source));
        }
    }
}
