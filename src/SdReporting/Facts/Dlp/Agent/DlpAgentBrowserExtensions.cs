/*
 * Builds the DLP Agent browser-extension fact, shown as a table of check rows, from one collected
 * diagnostic database. OnExecute opens a single reader and passes it, with the source file, to a
 * fixed sequence of Add methods. Each method appends its own SdFactCheckCache rows to
 * sdFact.SdFactChecks, so the call order fixes the row order. The checks cover the agent service,
 * the broker processes and their browser parents, Group Policy file values, registry values found
 * by an id derived from each path and the platform id, webstore reachability, extension files on
 * disk and an archived manifest. Most checks end by appending " is " and the lowercased state to
 * the row's Fact text.
 */
using Realms;
namespace Diag.Facts.Dlp.Agent
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Text.Json;

    using Database;
    using Database.Models.FileSystem;
    using Database.Models.Network;
    using Database.Models.DalreLin;
    using static Database.Models.DalreLin.SdFact;
    using Database.Models.Win;

    using Lib;
    
    /// <summary>
    /// Fact creator registered under the Id "BrowserExtensions". An absent item becomes a "Not
    /// Present" row rather than ending the fact.
    /// </summary>
    public class DlpAgentBrowserExtensions : FactCreator
    {
        /// <summary>
        /// Label used only in the service row text built by AddDlpAgent.
        /// </summary>
        private const string DlpAgent = "DLP Agent";

        public override ProductName.ProductShortName ProductShortName { get; set; } = ProductName.ProductShortName.DlpAgent;


        public override string Id
        {
            get { return "BrowserExtensions"; }
        }

        protected override string NoDataTitle
        {
            get { return "Unable to determine the " + ProductTitle + " Browser Extension Information"; }
        }

        /// <summary>
        /// Sets the fact to a table display with Information status before any check runs. Rows
        /// carry their own status, such as Ok or ErrorWarning, and none of them changes the overall
        /// fact status. The method returns Ok once the checks complete.
        /// </summary>
        protected override FactStatus OnExecute(ISdFile sdFile, SdFactCache sdFact)
        {
            sdFact.DisplayTypeStr = Enums.DisplayType.Table.ToString();
            sdFact.Fact = ProductTitle + " Browser Extension Information";
            sdFact.Status = Enums.Status.Information;

            // One reader is shared by all checks and disposed when this block ends, so every query
            // runs inside it.
            using (var dbReader = sdFile.DbFile.GetDbReader())
            {
                // Rows appear in the table in this call order; moving a call moves its rows.
                AddDlpAgent(sdFact, dbReader);
                AddBrokers(sdFact, dbReader);
                AddWinGpFile(sdFact, dbReader);
                AddChromeRegKeys(sdFact, dbReader, sdFile);
                AddEdgeRegKeys(sdFact, dbReader, sdFile);
                AddWebStores(sdFact, dbReader);
                AddExtensionDirs(sdFact, dbReader, sdFile);
                AddManifest(sdFact, dbReader,sdFile);
            }

            return FactStatus.Ok();
        }

        /// <summary>
        /// Adds one row for the agent's product version and the state of the Windows service named
        /// EDPA. Only a service status of exactly "Running" gives Ok; any other status, including a
        /// missing service, gives ErrorWarning.
        /// </summary>
        private void AddDlpAgent(SdFactCache sdFact, IDbReader dbReader)
        {
            var serviceName = "EDPA";
            // The product is looked up by the DlpAgent short name, and its VersionDotted is read
            // without a null check, so the product record must exist.
            var dlpAgent = dbReader.Find<SdProduct>(ProductName.ProductShortName.DlpAgent.ToString());
            var dlpService = dbReader.All<WinService>().Filter("ServiceName == '" + serviceName + "'").FirstOrDefault();
            // A missing service gives the state "Not Installed", so the text reads "... is not
            // installed" and Data ends with an empty Status.
            var status = dlpService == null ? "Not Installed" : dlpService.Status;
            var factCheck = new SdFactCheckCache
            {
                Fact = "The " + DlpAgent + " " + dlpAgent.VersionDotted + " is " + status.ToLower(),
                State = status,
                Data = "Version: " + dlpAgent.VersionDotted + ", Service: " + serviceName + ", Status: " + dlpService?.Status,
                DataSource = "Product and Service",
                Status = status == "Running" ? Enums.Status.Ok : Enums.Status.ErrorWarning
            };
            sdFact.SdFactChecks.Add(factCheck);
        }

        /// <summary>
        /// Adds one Chrome row and one Edge row for the brkrprcs64 broker processes, decided by
        /// each broker's parent browser. Both rows stay Information whatever is found.
        /// </summary>
        private void AddBrokers(SdFactCache sdFact, IDbReader dbReader)
        {
            var chromeFka = new SdFactCheckCache
            {
                Fact = "The Chrome broker process is",
                DataSource = "OS Processes",
                Status = Enums.Status.Information
            };
            var edgeFka = new SdFactCheckCache
            {
                Fact = "The Edge broker process is",
                DataSource = "OS Processes",
                Status = Enums.Status.Information
            };

            // Every process named brkrprcs64 is examined; a later match for the same browser
            // overwrites the PID details set by an earlier one.
            var bprocesses = dbReader.All<WinProcess>().Filter("ProcessName == 'brkrprcs64'");
            foreach (var bprocess in bprocesses)
            {
                // When the broker was started through cmd.exe, the browser is its grandparent.
                // Example: brkrprcs64 (PID 500) whose parent is cmd.exe (PID 400), whose parent is
                // chrome.exe (PID 300), reports Chrome with PID 300.
                var parentProcess = bprocess.ParentProcessName == "cmd.exe"
                    ? GetGrandParentProcess(dbReader, bprocess)
                    : GetParentProcess(dbReader, bprocess);
                // GetParentProcess can yield null when the parent PID was not collected, and
                // such a broker is skipped.
                if (parentProcess == null)
                {
                    continue;
                }

                // Any resolved parent whose name does not start with "chrome" is counted as Edge.
                if (parentProcess.ProcessName.StartsWith("chrome"))
                {
                    chromeFka.State = "Running";
                    chromeFka.Data = $"The Chrome (PID: {parentProcess.ProcessId}) browser and its broker brkrprcs64 (PID: {bprocess.ProcessId}) are running";
                    chromeFka.Fact += " running";
                }
                else
                {
                    edgeFka.State = "Running";
                    edgeFka.Data = $"The Edge (PID: {parentProcess.ProcessId}) browser and its broker brkrprcs64 (PID: {bprocess.ProcessId}) are running";
                    edgeFka.Fact += " running";
                }
            }

            // A row that still has no State after the loop had no matching broker and is reported
            // as not running.
            if (chromeFka.State.IsNullOrEmpty())
            {
                chromeFka.State = "Not Present";
                chromeFka.Data = "The Chrome browser and its broker brkrprcs64 are not running";
                chromeFka.Fact += " not running";
            }

            if (edgeFka.State.IsNullOrEmpty())
            {
                edgeFka.State = "Not Present";
                edgeFka.Data = "The Edge browser and its broker brkrprcs64 are not running";
                edgeFka.Fact += " not running";
            }

            sdFact.SdFactChecks.Add(chromeFka);
            sdFact.SdFactChecks.Add(edgeFka);
        }

        /// <summary>
        /// Climbs two levels through GetParentProcess and stops with null if the first parent is
        /// not in the database.
        /// </summary>
        private WinProcess GetGrandParentProcess(IDbReader dbReader, WinProcess winProcess)
        {
            var parent = GetParentProcess(dbReader, winProcess);
            return parent == null ? null : GetParentProcess(dbReader, parent);
        }

        /// <summary>
        /// Uses the child's ParentProcessId as the WinProcess primary key.
        /// </summary>
        private WinProcess GetParentProcess(IDbReader dbReader, WinProcess winProcess)
        {
            return dbReader.Find<WinProcess>(winProcess.ParentProcessId);
        }

        /// <summary>
        /// Adds a Chrome row and an Edge row that report whether the extension force-install
        /// entries appear among the values read from the Group Policy Registry.pol file.
        /// </summary>
        private void AddWinGpFile(SdFactCache sdFact, IDbReader dbReader)
        {
            var dlpAgentChromeWinGpFileFactCheck = new SdFactCheckCache
            {
                Fact = "The Chrome 'dehobbhellcfbmcaeppgfjhnldeimdph' value in Registry.pol file",
                DataSource = "Registry.pol.File.dehobbhellcfbmcaeppgfjhnldeimdph",
                Status = Enums.Status.Information
            };
            var dlpAgentEdgeWinGpFileFactCheck = new SdFactCheckCache
            {
                Fact = "The Edge 'lgliocaeggimgcpgbbejhdnbmajgaiii' value in Registry.pol file",
                DataSource = "Registry.pol.File.lgliocaeggimgcpgbbejhdnbmajgaiii",
                Status = Enums.Status.Information
            };

            // These key paths have no hive prefix and are compared exactly with each value's
            // KeyPath.
            var chromeKeyPath = @"SOFTWARE\Policies\Google\Chrome\ExtensionInstallForcelist";
            var edgeKeyPath = @"SOFTWARE\Policies\Microsoft\Edge\ExtensionInstallForcelist";

            // Pass 1 reads the Chrome key path and pass 2 the Edge key path, but both ids are
            // tested in each pass, so an entry is found under either key.
            for (var ii = 1; ii <= 2; ii++)
            {
                var keyPath = ii == 1 ? chromeKeyPath : edgeKeyPath;
                // Each pass reads all Group Policy file values and filters them in memory by exact
                // KeyPath.
                var values = dbReader.All<WinGroupPolicyFileValue>().Where(p => p.KeyPath == keyPath);
                foreach (var value in values)
                {
                    // The Chrome entry matches only when the value begins with its id followed by
                    // ';'. The Edge entry below must equal its id exactly. A later match
                    // overwrites the DataSource and Data set by an earlier one.
                    if (value.Value.StartsWith("dehobbhellcfbmcaeppgfjhnldeimdph;"))
                    {
                        dlpAgentChromeWinGpFileFactCheck.State = "Present";
                        dlpAgentChromeWinGpFileFactCheck.DataSource = $"Registry.pol file, KeyPath: {value.KeyPath} ";
                        dlpAgentChromeWinGpFileFactCheck.Data = value.Value;
                    }
                    else if (value.Value == "lgliocaeggimgcpgbbejhdnbmajgaiii")
                    {
                        // A value equal to the Edge id marks the Edge row as present.
                        dlpAgentEdgeWinGpFileFactCheck.State ="Present";
                        dlpAgentEdgeWinGpFileFactCheck.DataSource =  $"Registry.pol file, KeyPath: {value.KeyPath}";
                        dlpAgentEdgeWinGpFileFactCheck.Data = value.Value;
                    }
                } //end fore each
            } //end for

            // A row with no match gets "Not Present"; its Data stays empty and its DataSource
            // keeps the initial label.
            if (dlpAgentChromeWinGpFileFactCheck.State.IsNullOrEmpty())
            {
                dlpAgentChromeWinGpFileFactCheck.State = "Not Present";
            }

            if (dlpAgentEdgeWinGpFileFactCheck.State.IsNullOrEmpty())
            {
                dlpAgentEdgeWinGpFileFactCheck.State = "Not Present";
            }

            // Example: a found Chrome entry gives "... value in Registry.pol file is present".
            dlpAgentChromeWinGpFileFactCheck.Fact += " is " + dlpAgentChromeWinGpFileFactCheck.State.ToLower();
            dlpAgentEdgeWinGpFileFactCheck.Fact += " is " + dlpAgentEdgeWinGpFileFactCheck.State.ToLower();
            sdFact.SdFactChecks.Add(dlpAgentChromeWinGpFileFactCheck);
            sdFact.SdFactChecks.Add(dlpAgentEdgeWinGpFileFactCheck);

        }

        /// <summary>
        /// Adds the two Chrome registry rows: the native messaging host first, then the
        /// force-install list.
        /// </summary>
        private void AddChromeRegKeys(SdFactCache sdFact, IDbReader dbReader, ISdFile sdFile)
        {
            AddChromeNativeMessagingHost(sdFact, dbReader, sdFile);
            AddChromeExtensionInstallForcelist(sdFact, dbReader, sdFile);
        }

        /// <summary>
        /// Reports whether a registry value exists for the com.alvovio.dlp native messaging host
        /// key under HKLM. When it does, the row's Data is that value.
        /// </summary>
        private void AddChromeNativeMessagingHost(SdFactCache sdFact, IDbReader dbReader,ISdFile sdFile)
        {
            var keyPath = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Google\\Chrome\\NativeMessagingHosts\\com.alvovio.dlp";
            // Registry values are keyed by the id Sha256OsId derives from the full key path and
            // the database's platform id.
            var keyId = keyPath.Sha256OsId(sdFile.DbFile.PlatformId);
            var factCheck = new SdFactCheckCache { DataSource = keyPath, Fact = "The Chrome NativeMessagingHosts 'com.alvovio.dlp' registry value", Status = Enums.Status.Information };

            var chromeValues = dbReader.Find<WinRegValue>(keyId);

            // Null means no record with that id was collected.
            if (chromeValues == null)
            {
                factCheck.State = "Not Present";
            }
            else
            {
                factCheck.State = "Present";
                factCheck.Data = chromeValues.Value;
                factCheck.DataSource = keyPath;
            }

            factCheck.Fact += " is " + factCheck.State.ToLower();
            sdFact.SdFactChecks.Add(factCheck);

        }

        /// <summary>
        /// Reports the first value under the Chrome force-install policy key whose data starts with
        /// the Chrome extension id. Here the derived id is matched against each value's KeyId, so
        /// all values of the key are searched, whereas the native messaging check looks up one
        /// record by that id.
        /// </summary>
        private void AddChromeExtensionInstallForcelist(SdFactCache sdFact, IDbReader dbReader, ISdFile sdFile)
        {
            var keyPath = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Policies\\Google\\Chrome\\ExtensionInstallForcelist";
            var keyId = keyPath.Sha256OsId(sdFile.DbFile.PlatformId);
            var factCheck = new SdFactCheckCache { Fact = "The Chrome ExtensionInstallForcelist registry value that starts with 'dehobbhellcfbmcaeppgfjhnldeimdph'", Status = Enums.Status.Information };

            // Full Install path at Windows 10 x64
            // HKLM\SOFTWARE\Policies\Google\Chrome\ExtensionInstallForcelist
            var chromeValue = dbReader.All<WinRegValue>().Filter($"KeyId == '{keyId}'").Where(p => p.Value.StartsWith("dehobbhellcfbmcaeppgfjhnldeimdph")).FirstOrDefault();

            // When a value is found, DataSource is the key path followed by "\" and the value
            // name.
            if (chromeValue == null)
            {
                factCheck.State = "Not Present";
            }
            else
            {
                factCheck.State = "Present";
                factCheck.Data = chromeValue.Value;
                factCheck.DataSource = keyPath + "\\" + chromeValue.Name;
            }

            factCheck.Fact += " is " + factCheck.State.ToLower();

            sdFact.SdFactChecks.Add(factCheck);
        }

        /// <summary>
        /// Adds four Edge registry rows in this order: native messaging host, force-install list,
        /// BackgroundModeEnabled and StartupBoostEnabled.
        /// </summary>
        private void AddEdgeRegKeys(SdFactCache sdFact, IDbReader dbReader, ISdFile sdFile)
        {
            AddEdgeNativeMessagingHost(sdFact, dbReader,sdFile);
            AddEdgeExtensionInstallForcelist(sdFact, dbReader,sdFile);
            AddEdgeBackgroundModeEnabled(sdFact, dbReader,sdFile);
            AddEdgeStartupBoostEnabled(sdFact, dbReader,sdFile);
        }

        /// <summary>
        /// Same lookup as the Chrome native messaging check, on the Edge key path. DataSource is
        /// the key path whether or not a value is found.
        /// </summary>
        private void AddEdgeNativeMessagingHost(SdFactCache sdFact, IDbReader dbReader,ISdFile sdFile)
        {
            var keyPath = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Edge\\NativeMessagingHosts\\com.alvovio.dlp";
            var keyId = keyPath.Sha256OsId(sdFile.DbFile.PlatformId);
            var factCheck = new SdFactCheckCache { Fact = "The Edge NativeMessagingHosts registry value", DataSource = keyPath, Status = Enums.Status.Information };

            // Full Install path at Windows 10 x64
            // HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Edge\NativeMessagingHosts\com.alvovio.dlp
            var edgeValues = dbReader.Find<WinRegValue>(keyId);

            if (edgeValues == null)
            {
                factCheck.State = "Not Present";
            }
            else
            {
                factCheck.State = "Present";
                factCheck.Data = edgeValues.Value;
            }

            factCheck.Fact += " is " + factCheck.State.ToLower();
            sdFact.SdFactChecks.Add(factCheck);
        }

        /// <summary>
        /// Mirrors the Chrome force-install check for the Edge policy key and the Edge extension
        /// id.
        /// </summary>
        private void AddEdgeExtensionInstallForcelist(SdFactCache sdFact, IDbReader dbReader, ISdFile sdFile)
        {
            var keyPath = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Policies\\Microsoft\\Edge\\ExtensionInstallForcelist";
            var keyId = keyPath.Sha256OsId(sdFile.DbFile.PlatformId);
            var factCheck = new SdFactCheckCache { Fact = "The Edge ExtensionInstallForcelist registry value that starts with 'lgliocaeggimgcpgbbejhdnbmajgaiii'", Status = Enums.Status.Information };

            // Full Install path at Windows 10 x64
            // HKLM\SOFTWARE\Policies\Microsoft\Edge\ExtensionInstallForcelist
            var edgeValue = dbReader.All<WinRegValue>().Filter($"KeyId == '{keyId}'").Where(p => p.Value.StartsWith("lgliocaeggimgcpgbbejhdnbmajgaiii")).FirstOrDefault();

            if (edgeValue == null)
            {
                factCheck.State = "Not Present";
            }
            else
            {
                factCheck.State = "Present";
                factCheck.Data = edgeValue.Value;
                factCheck.DataSource = keyPath + "\\" + edgeValue.Name;
            }

            factCheck.Fact += " is " + factCheck.State.ToLower();

            sdFact.SdFactChecks.Add(factCheck);
        }

        /// <summary>
        /// Reports whether a record exists for the BackgroundModeEnabled policy path, looked up
        /// directly by the id derived from that full path. Data holds its value when found.
        /// </summary>
        private void AddEdgeBackgroundModeEnabled(SdFactCache sdFact, IDbReader dbReader, ISdFile sdFile)
        {
            var factCheck = new SdFactCheckCache { Fact = "The Edge BackgroundModeEnabled registry value", Status = Enums.Status.Information };
            var keyPath = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Policies\\Microsoft\\Edge\\BackgroundModeEnabled";
            var keyId = keyPath.Sha256OsId(sdFile.DbFile.PlatformId);
            factCheck.DataSource = keyPath;
            var edgeValues = dbReader.Find<WinRegValue>(keyId);

            if (edgeValues == null)
            {
                factCheck.State = "Not Present";
            }
            else
            {
                factCheck.State = "Present";
                factCheck.Data = edgeValues.Value;
            }

            factCheck.Fact += " is " + factCheck.State.ToLower();
            sdFact.SdFactChecks.Add(factCheck);
        }

        /// <summary>
        /// Same lookup and row shape as the BackgroundModeEnabled check, for the
        /// StartupBoostEnabled path.
        /// </summary>
        private void AddEdgeStartupBoostEnabled(SdFactCache sdFact, IDbReader dbReader, ISdFile sdFile)
        {
            var factCheck = new SdFactCheckCache { Fact = "The Edge StartupBoostEnabled registry value", Status = Enums.Status.Information };
            var keyPath = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Policies\\Microsoft\\Edge\\StartupBoostEnabled";
            var keyId = keyPath.Sha256OsId(sdFile.DbFile.PlatformId);
            factCheck.DataSource = keyPath;
            var edgeValues = dbReader.Find<WinRegValue>(keyId);

            if (edgeValues == null)
            {
                factCheck.State = "Not Present";
            }
            else
            {
                factCheck.State = "Present";
                factCheck.Data = edgeValues.Value;
            }

            factCheck.Fact += " is " + factCheck.State.ToLower();
            sdFact.SdFactChecks.Add(factCheck);
        }

        /// <summary>
        /// Adds the Chrome row and then the Edge row for webstore reachability, each read from a
        /// stored URL check with the given primary key.
        /// </summary>
        private void AddWebStores(SdFactCache sdFact, IDbReader dbReader)
        {
            var chromeWebstore = new SdFactCheckCache {Fact = "The Chrome Extension Webstore"};
            AddWebStore(sdFact, chromeWebstore, "DlpAgent.Chrome.Webstore", dbReader);

            var edgeWebstore = new SdFactCheckCache { Fact = "The Edge Extension Webstore" };
            AddWebStore(sdFact, edgeWebstore, "DlpAgent.Edge.Webstore", dbReader);
        }

        /// <summary>
        /// A missing URL check gives "Not Present" with Error. A stored status equal to Ok gives
        /// "Accessible" with Ok, and any other status gives "Inaccessible" with Error. When a check
        /// exists, Data carries its recorded HTTP status code.
        /// </summary>
        private void AddWebStore(SdFactCache sdFact, SdFactCheckCache factCheck, string primaryKey, IDbReader dbReader)
        {
            var netUrl = dbReader.Find<NetUrlCheck>(primaryKey);

            if (netUrl == null)
            {
                factCheck.State = "Not Present";
                factCheck.Status = Enums.Status.Error;
            }
            else
            {
                factCheck.Data = "Http Status Code: " + netUrl.ResponseHttpStatusCodeStr;
                factCheck.DataSource = "Connection to " + netUrl.Url;
                // The stored StatusStr must read exactly as the name of Document.Status.Ok to
                // count as reachable.
                if (netUrl.StatusStr == Document.Status.Ok.ToString())
                {
                    factCheck.State = "Accessible";
                    factCheck.Status = Enums.Status.Ok;
                }
                else
                {
                    factCheck.State = "Inaccessible";
                    factCheck.Status = Enums.Status.Error;
                }
            }

            // Example: a reachable store gives "The Chrome Extension Webstore is accessible".
            factCheck.Fact += " is " + factCheck.State.ToLower();
            sdFact.SdFactChecks.Add(factCheck);
        }

        /// <summary>
        /// Adds file-presence rows for the Chrome and Edge extension directories of the Default
        /// profile only.
        /// </summary>
        private void AddExtensionDirs(SdFactCache sdFact, IDbReader dbReader, ISdFile sdFile)
        {
            // Both extension paths are built from the MsftOs.Dir.LocalApplicationData map entry.
            var localApplicationData = sdFile.DbFile.DbData.SdMaps.Find("MsftOs.Dir.LocalApplicationData");
            var factCheck = new SdFactCheckCache {Fact = "The Dlp Agent Chrome Extension files ContentScript.js, background.js and manifest.json"};
            var dir = Path.Combine(localApplicationData, @"Google\Chrome\User Data\Default\Extensions\dehobbhellcfbmcaeppgfjhnldeimdph");
            factCheck.DataSource = "Files in the directory: " + dir;
            AddExtensionDir(sdFact, factCheck, dbReader, dir, sdFile);

            // A new row object is needed because the Chrome row has already been added to the
            // fact.
            factCheck = new SdFactCheckCache { Fact = "The Dlp Agent Edge Extension files ContentScript.js, background.js and manifest.json" };
            dir = Path.Combine(localApplicationData, @"Microsoft\Edge\User Data\Default\Extensions\lgliocaeggimgcpgbbejhdnbmajgaiii");
            factCheck.DataSource = "Files in the directory: " + dir;
            AddExtensionDir(sdFact, factCheck, dbReader, dir, sdFile);
        }

        /// <summary>
        /// Checks for three expected files in the first subdirectory found under dir, giving Ok or
        /// ErrorWarning. The early return for a missing subdirectory sets no Status.
        /// </summary>
        private void AddExtensionDir(SdFactCache sdFact, SdFactCheckCache factCheck, IDbReader dbReader, string dir, ISdFile sdFile)
        {
            var dirId = dir.Sha256OsId(sdFile.DbFile.PlatformId);
            // Only the first child directory returned is examined; files in any other child
            // directory are ignored.
            var fsDir = dbReader.All<FsDir>().Filter("ParentId == '" + dirId + "'").FirstOrDefault();

            // Without a subdirectory the row is added at once as "Not Present", with dir named in
            // Data.
            if (fsDir == null)
            {
                factCheck.State = "Not Present";
                factCheck.Data = "Subdirectory not present in: " + dir;
                sdFact.SdFactChecks.Add(factCheck);
                return;
            }

            // Files are matched by ParentId, so only files directly inside that subdirectory
            // count.
            var fsFiles = dbReader.All<FsFile>().Filter("ParentId == '" + fsDir.Id + "'").ToList();

            var files = new List<string>();
            files.Add("ContentScript.js");
            files.Add("background.js");
            files.Add("manifest.json");

            var data = new StringBuilder();
            // This flag becomes true as soon as any expected file is missing.
            var noneAreMissing = false;

            foreach (var file in files)
            {
                // Names are compared case-insensitively, so "contentscript.js" satisfies
                // "ContentScript.js".
                var isPresent = fsFiles.Any(p => p.Name.Equals(file, StringComparison.OrdinalIgnoreCase));
                var status = isPresent ? "is present" : "is missing";
                if (!isPresent)
                {
                    noneAreMissing = true;
                }
                // Example: with background.js absent, data becomes "ContentScript.js is present,
                // background.js is missing, manifest.json is present".
                data.AppendDelimited(file + " " + status, ", ");
            }

            // State and Status both follow the flag: all three files present gives "Present" with
            // Ok, and any missing file gives "Missing" with ErrorWarning.
            factCheck.State = noneAreMissing ? "Missing" : "Present";
            factCheck.Data = $"Files in the subdirectory {fsDir.Name} are {data}";
            factCheck.Status = noneAreMissing ? Enums.Status.ErrorWarning : Enums.Status.Ok;
            sdFact.SdFactChecks.Add(factCheck);
        }

        /// <summary>
        /// Reports the content of chrm_manifest.json from the agent's ProgramFiles directory, read
        /// from the collected archive. Unlike the other rows, its Fact text gets no state suffix.
        /// </summary>
        private void AddManifest(SdFactCache sdFact, IDbReader dbReader, ISdFile sdFile)
        {
            var dbTypeId = "chrm_manifest.json";
            // The full file path joins the DlpAgent.Dir.ProgramFiles map entry with the file name.
            var dir = Path.Combine(sdFile.DbFile.DbData.SdMaps.Find("DlpAgent.Dir.ProgramFiles"),dbTypeId);
            // Archive entries are found by a DatabaseTypeId equal to the id derived from the full
            // file path and the platform id.
            var dirId = dir.Sha256OsId(sdFile.DbFile.PlatformId);
            var factCheck = new SdFactCheckCache { Fact = "Contents of " + dbTypeId, DataSource = dir, Status = Enums.Status.Information };
            var archive =
                dbReader.All<SdArchive>()
                    .Filter("DatabaseTypeId == '" + dirId + "'")
                    .FirstOrDefault();

            // With no archive entry the row is "Not Present" and its Data stays empty.
            if (archive == null)
            {
                factCheck.State = "Not Present";
            }
            else
            {
                // Data holds the archived file's text as returned by the archive reader for this
                // entry.
                factCheck.Data = sdFile.ArchiveReader.Read(archive.ArchivePath,true);
                factCheck.State = "Present";
            }

            sdFact.SdFactChecks.Add(factCheck);
        }
    }
}
