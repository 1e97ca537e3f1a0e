/*
 * Records version information for agent engines and content sets found under the base definitions
 * directory, queuing one SdVersionCache entry per item to the database configuration. OnExecute
 * runs an engine pass and then a content pass. Each pass walks a static table of definition folder
 * names and skips folders that are absent. GetDefinfoUsage parses each folder's usage data once
 * and caches it per instance by lower-cased path, so both passes and repeated table rows reuse the
 * same DefinfoUsage object. Engine versions come from DLL file versions, and content versions come
 * from definition directory names. Failures for a single folder or DLL are logged and skipped
 * rather than ending the run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Diag.Collect.Products.Shared.Syvenor.Defs;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Diag.Script;
using static Diag.Script.CmdResult;

namespace Diag.Collect.Products.Win.Sep.Blade.Collect
{
    /// <summary>
    /// Database-writing command whose results are version cache entries tagged with the SepBlade
    /// short name and an option of either "Engine" or "Content".
    /// </summary>
    public class SepBladeVersions : DbWriteCmd
    {
        // ===================================================================
        // Private Vars
        // ===================================================================
        private Dictionary<string, DefinfoUsage> _definfoUsages = new Dictionary<string, DefinfoUsage>();

        // ===================================================================
        // Public Interface
        // ===================================================================
        public override string NameSpace => new ObjectName().Namespace;
        protected override string InitialTitle => "Collecting Endpoint Protection Versions";

        /// <summary>
        /// Both passes share the per-instance DefinfoUsage cache, so the content pass reuses what
        /// the engine pass already parsed for the same folder.
        /// </summary>
        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                // The base definitions directory is looked up once, and both passes combine it
                // with each table row's folder name.
                var defDir = userData.SdMaps.Find("Esa.Dir.BaseDefinitions");
                AddEngines(userData, message, defDir);
                AddContents(userData, message, defDir);

                // Ok is returned even when some folders or DLLs failed, because the loops below
                // log those failures and carry on.
                return Ok();
            }
            catch (OperationCanceledException)
            {
                // Cancellation that reaches this level yields a Canceled result rather than an
                // error.
                return Canceled();
            }
            catch (Exception ex)
            {
                // Any other failure is logged to the database against this command and returned as
                // a reported error carrying the exception message.
                ex.LogDatabase(this);
                return ErrorExceptionReported(ex.Message);
            }
        }

        /// <summary>
        /// First pass. For each engine table row whose folder exists under defDir, it reads that
        /// folder's usage data and records every engine DLL it can locate. It then records the
        /// framework DLL from the install directory separately, because that DLL has no definitions
        /// folder.
        /// </summary>
        private void AddEngines(UserData userData, Message message, string defDir)
        {
            // Engines defined in each Defs folder
            foreach (var engineMapDef in _engineMapDefs)
            {
                try
                {
                    // For example, defDir combined with "SepAdcDefs" gives the folder whose usage
                    // data names the product directories searched for that row's four mapped DLLs.
                    var dir = Path.Combine(defDir, engineMapDef.DefDirName);
                    // Absent folders are skipped without logging.
                    if (!Directory.Exists(dir))
                        continue;

                    // The result is cached by lower-cased path, so rows that repeat a folder, such
                    // as the two SDSDefs rows, parse its usage data only once.
                    var definfoUsage = GetDefinfoUsage(dir, this);
                    AddEngines(userData, engineMapDef, definfoUsage);
                }
                catch (Exception ex)
                {
                    // A failure in one folder is written to the log file, and the loop moves on to
                    // the next row.
                    LogFile.Current.Write(ex);
                }
            }

            // Engines not defined as Defs
            // ESA Framework
            var installDirKey = userData.DbConfig.PlatformId.IsWin64()
                ? "Esa.Dir.INSTALLDIR64"
                : "Esa.Dir.INSTALLDIR32";

            // The install directory key depends on whether the platform is 64-bit. If that key has
            // no value, or the directory or spifc.dll is missing, the framework entry is simply
            // not recorded.
            if (!base.UserData.SdMaps.TryFindValue(installDirKey, out var installDir))
                return;

            if (!Directory.Exists(installDir))
                return;

            var filename = Path.Combine(installDir, "spifc.dll");
            if (!File.Exists(filename))
                return;

            // FileVersion is the version string held in the DLL's version resource and can be null
            // if the file has none.
            var versionInfo = FileVersionInfo.GetVersionInfo(filename);

            // Unlike entries from AddEngine, this entry has no Info folder name because it does
            // not come from a definitions folder.
            var vc = new SdVersionCache(ProductName.ProductShortName.SepBlade, "Engine", "Endpoint Security Agent Framework", versionInfo.FileVersion, filename);

            userData.DbConfig.Enqueue(vc);
        }

        /// <summary>
        /// Records engines for one definitions folder in two steps. It first looks for a DLL named
        /// after each usage product in that product's directory. It then looks for each mapped DLL
        /// from the table row in the directory of the product that mapping names.
        /// </summary>
        private void AddEngines(UserData userData, EngineMapDef engineMapDef, DefinfoUsage definfoUsage)
        {
            try
            {
                foreach (var defProduct in definfoUsage.Usages)
                {
                    // Passing a null title makes AddEngine use the product name itself as the
                    // title. Products with no matching DLL are dropped by AddEngine's existence
                    // check.
                    AddEngine(userData, engineMapDef, defProduct.ProductDir, defProduct.ProductName, null);
                }

                foreach (var usageDatMap in engineMapDef.UsageDatMaps)
                {
                    // Product names are matched ignoring case here, so a mapping entry "LUM" also
                    // finds a product listed as "lum".
                    var defProduct = definfoUsage.Usages.Find(p => p.ProductName.Equals(usageDatMap.UsageDatEntry, StringComparison.OrdinalIgnoreCase));

                    if (defProduct == null)
                    {
                        // A mapping whose product is absent from usage.dat is logged with the
                        // entry, DLL and usage file names, and the remaining mappings still run.
                        LogFile.Current.Write("Unable to find defProduct for usageDatEntry " +
                                              usageDatMap.UsageDatEntry + ", for file: " +
                                              usageDatMap.Filename + ", in usage.dat: " + definfoUsage.UsageDatFile);
                        continue;
                    }

                    // Several mappings may point at the same DLL, for example the three srtspscan
                    // rows. Each of them queues its own entry under a different title.
                    AddEngine(userData, engineMapDef, defProduct.ProductDir, usageDatMap.Filename, usageDatMap.Title);
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown to the caller instead of being logged here.
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure stops the remaining mappings for this folder. Entries already
                // enqueued are not removed here.
                LogFile.Current.Write(ex);
            }
        }

        /// <summary>
        /// Queues one engine entry for the DLL at dir/filename, appending ".dll" when filename
        /// lacks that exact lower-case suffix. For example, "ccscanw" becomes "ccscanw.dll", while
        /// "x.dll" is used as given.
        /// </summary>
        private void AddEngine(UserData userData, EngineMapDef engineMapDef, string dir, string filename, string title)
        {
            try
            {
                var baseFilename = filename.EndsWith(".dll") ? filename : filename + ".dll";
                var fullFilename = Path.Combine(dir, baseFilename);

                // A DLL that is not on disk produces no entry and no log line.
                if (!File.Exists(fullFilename))
                    return;

                var versionInfo = FileVersionInfo.GetVersionInfo(fullFilename);

                // The fallback title is the name as passed, without the appended extension:
                // "sep_blade_firewall" rather than "sep_blade_firewall.dll".
                var finalTitle = title.IsNullOrEmpty() ? filename : title;
                // Info records which definitions folder the engine was found through.
                var vc = new SdVersionCache(ProductName.ProductShortName.SepBlade, "Engine", engineMapDef.GetTitle(finalTitle), versionInfo.FileVersion, fullFilename) { Info = engineMapDef.DefDirName };

                userData.DbConfig.Enqueue(vc);
            }
            catch (Exception ex)
            {
                // Errors while reading one DLL are logged here, so they do not stop the caller's
                // loop.
                LogFile.Current.Write(ex);
            }
        }

        /// <summary>
        /// Second pass, mirroring the first. For each content table row whose folder exists, it
        /// reuses or parses that folder's usage data and records content versions.
        /// </summary>
        private void AddContents(UserData userData, Message message, string defDir)
        {
            foreach (var contentMapDef in _contentMapDefs)
            {
                try
                {
                    var dir = Path.Combine(defDir, contentMapDef.DefDirName);
                    if (!Directory.Exists(dir))
                        continue;

                    // Folders already read in the engine pass, such as FileSignatureDefs, come
                    // back from the cache instead of being parsed again.
                    var definfoUsage = GetDefinfoUsage(dir, this);
                    AddContents(userData, contentMapDef, definfoUsage);
                }
                catch (Exception ex)
                {
                    // A failure for one folder is logged to the file, and the next row is tried.
                    LogFile.Current.Write(ex);
                }
            }
        }

        /// <summary>
        /// Records content for a folder in one of three ways. When IsCurDefs is set, it uses the
        /// definition entry of type CurDefs. When UsageDatName is empty, it records every usage
        /// product except LUM. Otherwise it records the single product named by UsageDatName. In
        /// each case the version recorded is a directory name, not a file version.
        /// </summary>
        private void AddContents(UserData userData, ContentMapDef mapDef, DefinfoUsage definfoUsage)
        {
            var options = "Content";
            if (mapDef.IsCurDefs)
            {
                // Definition info is parsed here, on the cached object, only for folders flagged
                // IsCurDefs.
                definfoUsage.ParseOnlyDefInfo();
                // The match on Type "CurDefs" is case-sensitive. If no such entry exists, nothing
                // is recorded for the folder.
                var defInfo = definfoUsage.DefInfos.Find(p => p.Type == "CurDefs");

                if (defInfo == null)
                    return;

                // DirName becomes the version string and Dir the path, so the entry reports which
                // definition directory is current.
                var vc = new SdVersionCache(ProductName.ProductShortName.SepBlade, options, mapDef.GetTitle(), defInfo.DirName, defInfo.Dir) { Info = mapDef.DefDirName };
                userData.DbConfig.Enqueue(vc);
                return;
            }

            if (mapDef.UsageDatName.IsNullOrEmpty())
            {
                foreach (var defProduct in definfoUsage.Usages)
                {
                    // LUM rows are skipped in this branch, so every other product is reported with
                    // its own name passed to GetTitle.
                    if (defProduct.ProductName == "LUM")
                        continue;

                    // Each product gets its own entry, whose version is that product's directory
                    // name and whose path is its directory.
                    var vc = new SdVersionCache(ProductName.ProductShortName.SepBlade, options, mapDef.GetTitle(defProduct.ProductName), defProduct.ProductDirName, defProduct.ProductDir) { Info = mapDef.DefDirName };
                    userData.DbConfig.Enqueue(vc);
                }

                return;
            }

            // Unlike the engine lookup, this match uses == and is therefore case-sensitive. For
            // example, UsageDatName "BASH" does not match a product listed as "bash".
            var defProductUsageDatName = definfoUsage.Usages.Find(p => p.ProductName == mapDef.UsageDatName);
            // When no product matches, no entry is recorded and nothing is logged.
            if (defProductUsageDatName == null)
                return;

            // Most table rows name "LUM", so their recorded version is that product's directory
            // name within the folder.
            var vc1 = new SdVersionCache(ProductName.ProductShortName.SepBlade, options, mapDef.GetTitle(), defProductUsageDatName.ProductDirName, defProductUsageDatName.ProductDir) { Info = mapDef.DefDirName };
            userData.DbConfig.Enqueue(vc1);
        }

        /// <summary>
        /// Returns the usage data for dir, parsing it on first request and caching the result in
        /// _definfoUsages keyed by the lower-cased path. As a result, "C:\Defs\X" and "c:\defs\x"
        /// share one entry. Nothing in this class removes entries, so the cache lasts as long as
        /// this command instance.
        /// </summary>
        private DefinfoUsage GetDefinfoUsage(string dir, ISdCmdLogInfo sdCmdLogInfo)
        {
            var key = dir.ToLower();
            if (_definfoUsages.TryGetValue(key, out var definfoUsage))
                return definfoUsage;

            // Only the usage data is parsed at this point; AddContents parses definition info
            // later for the folders that need it.
            definfoUsage = new DefinfoUsage(dir, this, 2, new List<MaxDefsAllowed>()).ParseOnlyUsage();
            // Add cannot collide here, because the lookup above has just failed for this key.
            _definfoUsages.Add(key, definfoUsage);

            return definfoUsage;
        }

#pragma warning disable format
        // Engines defined in DefSets folder
        // DefDir - dir name in DefSets
        // UsageDatMaps - one or more usage.dat data
        //     Item1 - the item name in usage.dat       Item2 - the name of the dll to check
        //     Item3 - title to give it in gui
        private static List<EngineMapDef> _engineMapDefs = new List<EngineMapDef>
        {
            new EngineMapDef("DataUploadServiceDefs",       new List<UsageDatMap> { new UsageDatMap("LUM", "data_upload_service", "Data Upload Service") }),
            new EngineMapDef("DeceptionDefs",               new List<UsageDatMap> { new UsageDatMap("LUM", "deception", "Deception") }),
            new EngineMapDef("DiagnosticServiceDefs",       new List<UsageDatMap> { new UsageDatMap("LUM", "diagnostic_service", "Diagnostic Service") }),
            new EngineMapDef("DetectionResponseDefs",       new List<UsageDatMap> { new UsageDatMap("LUM", "detection_response", "Detection and Response") }),
            new EngineMapDef("FileSignatureDefs",           new List<UsageDatMap> { new UsageDatMap("LTM_CURRENT_file_signature", "file_signature", "File Signature") }),
            new EngineMapDef("SDSDefs",                     new List<UsageDatMap> { new UsageDatMap("LUM", "sds_engine_x64", "SDS Engine") }),
            new EngineMapDef("SeaBladeAppDiscoveryDefs",    new List<UsageDatMap> { new UsageDatMap("LUM", "sea_blade_app_discovery", "App Discovery") }),
            new EngineMapDef("SeaBladeDalrelinDefs",         new List<UsageDatMap> { new UsageDatMap("LTM_CURRENT_sea_blade_dalrelin", "sea_blade_dalrelin", "DalreLin") }),
            new EngineMapDef("SeaCoreCommonDefs",           new List<UsageDatMap> { new UsageDatMap("LTM_CURRENT_sea_tamper_protection_blade", "sea_tamper_protection_blade", "Tamper Protection"),
                                                                                    new UsageDatMap("LTM_CURRENT_sea_blade_telemetry", "sea_blade_telemetry", "Telemetry") }),
            new EngineMapDef("SeaDeviceDiscoveryDefs",      new List<UsageDatMap> { new UsageDatMap("LTM_CURRENT_sea_device_discovery", "sea_device_discovery", "Device Discovery") }),
            new EngineMapDef("SeaSharedServicesDefs",       new List<UsageDatMap> { new UsageDatMap("LTM_CURRENT_agent_framework_service", "agent_framework_service", "Agent Framework Service"),
                                                                                    new UsageDatMap("LTM_CURRENT_commands_manager", "commands_manager", "Commands Manager"),
                                                                                    new UsageDatMap("LTM_CURRENT_data_submission_service", "data_submission_service", "Data Submission Service"),
                                                                                    new UsageDatMap("LTM_CURRENT_location_sensor", "location_sensor", "Location Sensor"),
                                                                                    new UsageDatMap("LTM_CURRENT_policy_arbitrator", "policy_arbitrator", "Policy Arbitrator"),
                                                                                    new UsageDatMap("LTM_CURRENT_sec_connector", "sec_connector", "Alvovio Enterprise Console Connector") }),
            new EngineMapDef("SeaServiceSymefaDefs",        new List<UsageDatMap> { new UsageDatMap("LUM", "sea_service_symefa", "PelvetroEFA Service") }),
            new EngineMapDef("SeaServiceSymelamDefs",       new List<UsageDatMap> { new UsageDatMap("LUM", "sea_service_symelam", "PelvetroELAM Service") }),
            new EngineMapDef("SeaServiceSymeventDefs",      new List<UsageDatMap> { new UsageDatMap("LUM", "symevent", "PelvetroEvent") }),
            new EngineMapDef("SeaServiceWebPulseDefs",      new List<UsageDatMap> { new UsageDatMap("LTM_CURRENT_sea_service_webpulse", "sea_service_webpulse", "WebPulse Service") }),
            new EngineMapDef("SepAdcDefs",                  new List<UsageDatMap> { new UsageDatMap("LTM_CURRENT_sep_blade_application_control", "sep_blade_application_control", "Custom Application Behavior"),
                                                                                    new UsageDatMap("LTM_CURRENT_sep_service_application_control", "sep_service_application_control", "Custom Application Behavior Service"),
                                                                                    new UsageDatMap("LTM_CURRENT_sep_blade_device_control", "sep_blade_device_control", "Device Control"),
                                                                                    new UsageDatMap("LTM_CURRENT_sep_service_device_control", "sep_service_device_control", "Device Control Service") }),
            new EngineMapDef("SepBladeBehavioralAnalysisDefs", new List<UsageDatMap> { new UsageDatMap("LUM", "sep_blade_behavioral_analysis") { Title = "Behavioral Analysis" } }),
            new EngineMapDef("SepBladeBrowserProtectionDefs", new List<UsageDatMap> { new UsageDatMap("LUM", "sep_blade_browser_protection", "Browser Protection") }),
            new EngineMapDef("SepBladeDetectionResponseDefs", new List<UsageDatMap> { new UsageDatMap("LUM", "sep_blade_detection_response", "Detection and Response") }),
            new EngineMapDef("SepBladeExploitProtectionDefs", new List<UsageDatMap> { new UsageDatMap("LUM", "exploit_protection", "Exploit Protection") }),
            new EngineMapDef("SepBladeFirewallDefs",        new List<UsageDatMap> { new UsageDatMap("LTM_CURRENT_sep_blade_firewall", "sep_blade_firewall", "Firewall"),
                                                                                    new UsageDatMap("LTM_CURRENT_sep_service_teefer", "sep_service_teefer", "Teefer Service") }),
            new EngineMapDef("SepBladeHardeningDefs",       new List<UsageDatMap> { new UsageDatMap("LUM", "sep_blade_hardening", "Attack Surface Reduction") }),
            new EngineMapDef("SepBladeHostIntegrityDefs",   new List<UsageDatMap> { new UsageDatMap("LUM", "sep_blade_host_integrity", "Host Integrity") }),
            new EngineMapDef("SepBladeMalwareProtectionDefs", new List<UsageDatMap> { new UsageDatMap("LUM", "sep_blade_malware_protection", "Malware Protection") }),
            new EngineMapDef("SepBladeNetworkIpsDefs",      new List<UsageDatMap> { new UsageDatMap("LUM", "sep_service_network_ips", "Network IPS Service"),
                                                                                    new UsageDatMap("LUM", "sep_blade_network_ips", "Network IPS") }),
            new EngineMapDef("LiveQueryDefs",               new List<UsageDatMap> { new UsageDatMap("LUM", "live_query", "Live Query") }),
            new EngineMapDef("LiveResponseContentDefs",     new List<UsageDatMap> { new UsageDatMap("LUM", "live_response_content", "Live Response Content") }),
            new EngineMapDef("LiveResponseDefs",            new List<UsageDatMap> { new UsageDatMap("LUM", "live_response", "Live Response") }),
            new EngineMapDef("NetworkComplianceDefs",       new List<UsageDatMap> { new UsageDatMap("LUM", "network_compliance", "Network Compliance") }),
            new EngineMapDef("SepBladeTdadDefs",            new List<UsageDatMap> { new UsageDatMap("LUM", "sep_blade_tdad", "Active Directory Protection") }),
            new EngineMapDef("SepServiceBehavioralAnalysisDefs", new List<UsageDatMap> { new UsageDatMap("LUM", "sep_service_behavioral_analysis", "Behavioral Analysis Service") }),
            new EngineMapDef("SepServiceCommonDefs",        new List<UsageDatMap> { new UsageDatMap("LUM", "sep_service_common", "SEP Common Service") }),
            new EngineMapDef("SepServiceDetectionResponseDefs", new List<UsageDatMap> { new UsageDatMap("LUM", "sep_service_detection_response", "Detection and Response Service") }),
            new EngineMapDef("SepServiceMalwareProtectionDefs", new List<UsageDatMap> { new UsageDatMap("LTM_CURRENT_sep_service_autoprotect", "sep_service_autoprotect", "AutoProtect Service"),
                                                                                    new UsageDatMap("LTM_CURRENT_file_traversal", "sep_service_file_traversal", "File Traversal Engine"),
                                                                                    new UsageDatMap("LTM_CURRENT_sep_service_static_scanner", "srtspscan", "AMSI Provider"),
                                                                                    new UsageDatMap("LTM_CURRENT_sep_service_autoprotect", "srtspscan", "Auto-Protect Kernel Driver"),
                                                                                    new UsageDatMap("LTM_CURRENT_sep_service_autoprotect", "srtspscan", "Auto-Protect User Mode Interface"),
                                                                                    new UsageDatMap("LUM", "msl", "MS Light Library"),
                                                                                    new UsageDatMap("LTM_CURRENT_sep_service_static_scanner", "sep_service_static_scanner", "Static Scanner Service"),
                                                                                    new UsageDatMap("LUM", "ccscanw", "PelvetroScan Engine") }),
            new EngineMapDef("SepServiceNetworkIpsDefs",    new List<UsageDatMap> { new UsageDatMap("LUM", "sep_service_network_ips", "Network IPS Service") }),
            new EngineMapDef("SepServiceRemediationDefs",   new List<UsageDatMap> { new UsageDatMap("LTM_CURRENT_sep_service_remediation", "sep_service_remediation", "Remediation Service"),
                                                                                    new UsageDatMap("LTM_CURRENT_sep_service_quarantine", "sep_service_quarantine", "Quarantine Service") }),
            new EngineMapDef("SepServiceScriptingDefs",     new List<UsageDatMap> { new UsageDatMap("LUM", "sep_service_scripting", "Scripting Service") }),
            new EngineMapDef("SepServiceTdadDefs",          new List<UsageDatMap> { new UsageDatMap("LUM", "sep_service_tdad", "Active Directory Protection Service") }),
            new EngineMapDef("SepServiceWscDefs",           new List<UsageDatMap> { new UsageDatMap("LUM", "sep_service_wsc", "WSC Service") }),
            new EngineMapDef("SepSharedServiceDefs",        new List<UsageDatMap> { new UsageDatMap("LTM_CURRENT_exceptions", "exceptions", "Exceptions"),
                                                                                    new UsageDatMap("LTM_CURRENT_sep_service_exception_management", "sep_service_exception_management", "Exception Management Service"),
                                                                                    new UsageDatMap("LTM_CURRENT_sep_service_sylog", "sep_service_sylog", "Sylog Service"),
                                                                                    new UsageDatMap("LTM_CURRENT_sep_feature_manager", "sep_feature_manager", "Feature Manager"),
                                                                                    new UsageDatMap("LTM_CURRENT_sep_service_public_opstate", "sep_service_public_opstate", "Public Opstate"),
                                                                                    new UsageDatMap("LTM_CURRENT_sep_service_wsc", "sep_service_wsc", "WSC Service") }),
            new EngineMapDef("SensorConnectorDefs",         new List<UsageDatMap> { new UsageDatMap("LUM", "sensor_connector", "Sensor Connector") }),
            new EngineMapDef("SensorServiceDefs",           new List<UsageDatMap> { new UsageDatMap("LUM", "sensor_service", "Sensor Service") }),
            new EngineMapDef("SDSDefs",                     new List<UsageDatMap> { new UsageDatMap("LUM", "Eraser64", "Eraser Engine") }),
            new EngineMapDef("PelvetroNetDrvServiceDefs",        new List<UsageDatMap> { new UsageDatMap("LUM", "symnetdrv_service", "PelvetroNetDrv Service") }),
            new EngineMapDef("UserInterfaceDefs",           new List<UsageDatMap> { new UsageDatMap("LUM", "ui_manager", "Agent User Interface") }),
            new EngineMapDef("WebExtConnectorDefs",         new List<UsageDatMap> { new UsageDatMap("LUM", "webextconnector", "Browser Protection Service") }),
            new EngineMapDef("WssBladeDefs",                new List<UsageDatMap> { new UsageDatMap("LTM_CURRENT_wss_blade", "wss_blade", "Cloud SWG") }),
        };

        // Contents defined in DefSets folder
        // DefDir           - dir name in DefSets
        // UsageDatName     - the item in usage.dat
        // Title            - title to give it in gui
        private static List<ContentMapDef> _contentMapDefs = new List<ContentMapDef>
        {
            new ContentMapDef("APPortalSettingsDefs",       "LUM",        "AP Portal Settings"),
            new ContentMapDef("BASHDefs",                   "BASH",       "Behavioral Analysis Content"),
            new ContentMapDef("DataUploadServiceDefs",      "LUM",        "Data Upload Service"),
            new ContentMapDef("DeceptionDefs",              "LUM",        "Deception"),
            new ContentMapDef("DiagnosticServiceDefs",      "LUM",        "Diagnostic Service"),
            new ContentMapDef("DetectionResponseDefs",      "LUM",        "Detection and Response"),
            new ContentMapDef("FileSignatureDefs",          "LUM",        "File Signature"),
            new ContentMapDef("FileSignatureContentDefs",   "LUM",        "File Signature Content"),
            new ContentMapDef("IPSDefs",                    "LUM",        "Network IPS Content"),
            new ContentMapDef("NetworkComplianceContentDefs","LUM",       "Network Compliance Content"),
            new ContentMapDef("NetworkComplianceDefs",       "LUM",       "Network Compliance"),
            new ContentMapDef("IronRevocationDefs",         "IronRevocation", "Revocation Data"),
            new ContentMapDef("IronSettingsDefs",           "IronSettings", "Centralized Reputation Settings"),
            new ContentMapDef("IronWhitelistDefs",          "IronWhitelist", "Alvovio Allow List"),
            new ContentMapDef("LiveQueryDefs",              "LUM",        "Live Query"),
            new ContentMapDef("LiveResponseContentDefs",    "LUM",        "Live Response Content"),
            new ContentMapDef("LiveResponseDefs",           "LUM",        "Live Response"),
            new ContentMapDef("SDSDefs",                    "LUM",        "Virus & Spyware SDS"),
            new ContentMapDef("SeaBladeAppDiscoveryDefs",   "LUM",        "App Discovery"),
            new ContentMapDef("SeaBladeDalrelinDefs",        "LUM",        "DalreLin"),
            new ContentMapDef("SeaCoreCommonDefs",          "LUM",        "Agent Common Service"),
            new ContentMapDef("SeaDeviceDiscoveryDefs",     "LUM",        "Device Discovery"),
            new ContentMapDef("SeaSharedServicesDefs",      "LUM",        "Alvovio Shared Services") { IsCurDefs = true },
            new ContentMapDef("SeaServiceSymefaDefs",       "LUM",        "PelvetroEFA Service"),
            new ContentMapDef("SeaServiceSymelamDefs",      "LUM",        "PelvetroELAM Service"),
            new ContentMapDef("SeaServiceSymeventDefs",     "LUM",        "PelvetroEvent"),
            new ContentMapDef("SeaServiceWebPulseDefs",     "LUM",        "WebPulse Service"),
            new ContentMapDef("SepAdcDefs",                 "SepAdcControlLock", "Custom Application Behavior and Device Control"),
            new ContentMapDef("SepBladeBehavioralAnalysisDefs", "LUM",     "Behavioral Analysis"),
            new ContentMapDef("SepBladeDetectionResponseDefs", "LUM",      "Detection and Response"),
            new ContentMapDef("SepBladeExploitProtectionDefs", "LUM",      "Exploit Protection"),
            new ContentMapDef("SepBladeFirewallDefs",       "LUM",        "Firewall"),
            new ContentMapDef("SepBladeHardeningDefs",      "LUM",        "Attack Surface Reduction"),
            new ContentMapDef("SepBladeHostIntegrityContentDefs", "LUM",  "Host Integrity Content"),
            new ContentMapDef("SepBladeHostIntegrityDefs",  "LUM",        "Host Integrity"),
            new ContentMapDef("SepBladeMalwareProtectionDefs", "LUM",     "Malware Protection"),
            new ContentMapDef("SepBladeNetworkIpsDefs",     "LUM",        "Network IPS"),
            new ContentMapDef("SepBladeTdadDefs",           "LUM",        "Active Directory Protection"),
            new ContentMapDef("SepServiceBehavioralAnalysisDefs","LUM",    "Behavioral Analysis Service"),
            new ContentMapDef("SepServiceCommonDefs",       "LUM",        "SEP Common Service"),
            new ContentMapDef("SepServiceDetectionResponseDefs", "LUM",   "Detection and Response Service"),
            new ContentMapDef("SepServiceMalwareProtectionDefs", "LUM",   "Malware Protection Service") { IsCurDefs = true },
            new ContentMapDef("SepServiceNetworkIpsDefs",   "LUM",        "Network IPS Service"),
            new ContentMapDef("SepServiceRemediationDefs",  "LUM",        "Remediation Service"),
            new ContentMapDef("SepServiceScriptingDefs",    "LUM",        "Scripting Service"),
            new ContentMapDef("SepServiceTdadDefs",         "LUM",        "Active Directory Protection Service"),
            new ContentMapDef("SepServiceWscDefs",          "LUM",        "WSC Service"),
            new ContentMapDef("SepSharedServiceDefs",       "LUM",        "SEP Shared Services"),
            new ContentMapDef("SensorConnectorDefs",        "LUM",        "Sensor Connector"),
            new ContentMapDef("SensorServiceDefs",          "LUM",        "Sensor Service"),
            new ContentMapDef("PelvetroNetDrvServiceDefs",       "LUM",        "PelvetroNetDrv Service"),
            new ContentMapDef("PelvetroPlatformDefs",            "LUM",        "Endpoint Security Agent Core Engines"),
            new ContentMapDef("PelvetroPlatformInstallerDefs",   "LUM",        "Endpoint Security Agent Core Installer"),
            new ContentMapDef("UserInterfaceDefs",          "LUM",        "Agent User Interface"),
            new ContentMapDef("WebExtConnectorDefs",        "LUM",        "Browser Protection"),
            new ContentMapDef("WebExtDefs",                 "LUM",        "Browser Protection Content"),
            new ContentMapDef("WssBladeDefs",               "LUM",        "Cloud SWG Engine"),
        };

#pragma warning restore format
    }
}
