/*
 * Collects Microsoft Edge information: the installed version, the extension manifests in the
 * default profile, and registry data for native messaging hosts and forced extension installs.
 * OnExecute calls CollectEdge and then CollectEdgeRegKeys. CollectEdge returns early when Edge is
 * not found, and an exception it does not catch stops OnExecute before the registry step.
 * CollectEdgeRegKeys logs its own errors other than cancellation, so what CollectEdge already
 * queued is kept.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Diag.Collect.Win.Api.Registry;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Database.Models.Win;
using Diag.Lib;
using Diag.Script;

namespace Diag.Collect.Win.Api
{
    public class OsEdgeBrowser : DbWriteCmd
    {
        public override string NameSpace => new ObjectName().Namespace;
        protected override string InitialTitle => "Collecting Edge Browser Information";

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                CollectEdge(message, userData.DbConfig);
                CollectEdgeRegKeys(userData, message);

                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (Exception e)
            {
                e.LogDatabase(this, new ObjectName());
                return CmdResult.ErrorExceptionReported(e.Message);
            }
        }

        void CollectEdge(Message message, IDbConfig db)
        {
            // IsEdgeInstalled turns every error into false, so a missing or unreadable install
            // skips the rest of this method.
            if (!IsEdgeInstalled(out string name, out string version)) return;
            var browser = new WinBrowserAppCache
            {
                Name = name,
                Version = version
            };
            Enqueue(browser, message);
            try
            {
                // The percent-delimited token is resolved by FromSdMap and only the first resolved
                // path is used; no result means no extension scan.
                var testPath = @"%MsftOs.Dir.LocalApplicationData%\Microsoft\Edge\User Data\Default\Extensions";
                var resolveResult = new FromSdMap().From(testPath);
                var path = resolveResult.FirstOrDefault();
                if (path == null) return;
                // Every manifest.json below the Extensions folder, at any depth, is handed to the
                // shared Chrome extension reader together with the Edge name.
                var manifestFiles = Directory.EnumerateFiles(path, "manifest.json", SearchOption.AllDirectories);
                foreach (var manifest in manifestFiles)
                {
                    OsChromeBrowser.CollectExtension(name, manifest, message, this);
                }
            }
            catch (DirectoryNotFoundException)
            {
                //silent
            }
        }

        bool IsEdgeInstalled(out string name, out string version)
        {
            name = "Microsoft Edge";
            version = string.Empty;
            try
            {
                string edgeInstallKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\msedge.exe";
                using (var regKey = new RegKey(OsRedirection.IsWin64Normal, edgeInstallKey).Open())
                {
                    if (!regKey.IsValid) return false;
                    // The string read from the App Paths key is taken as the msedge.exe file path,
                    // and that file's ProductVersion becomes the version.
                    var paths = regKey.GetValueAsString("", name);
                    var fileVersionInfo = FileVersionInfo.GetVersionInfo(paths);
                    version = fileVersionInfo.ProductVersion;
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        void CollectEdgeRegKeys(UserData userData, Message message)
        {
            try
            {
                string edgeMessagingHosts = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Edge\NativeMessagingHosts";
                string edgeExtensions = @"HKEY_LOCAL_MACHINE\SOFTWARE\Policies\Microsoft\Edge\ExtensionInstallForcelist";

                // Each ViewRegExplorer turns a labelled registry path into a view row queued under
                // this command's namespace.
                SdViewCache view1 = new ViewRegExplorer("Browser Applications\\Edge\\NativeMessagingHosts Registry", edgeMessagingHosts).AsSdView(NameSpace);
                Enqueue(view1, message);
                SdViewCache view2 = new ViewRegExplorer("Browser Applications\\Edge\\ExtensionInstallForcelist Registry", edgeExtensions).AsSdView(NameSpace);
                Enqueue(view2, message);

                // On 64-bit platforms the WOW6432Node copies of both keys are also captured as
                // views labelled 32bit.
                if (userData.DbConfig.PlatformId.IsWin64())
                {
                    string edgeWow6432Hosts = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Microsoft\Edge\NativeMessagingHosts";
                    string edgeWow6432Extensions = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Policies\Microsoft\Edge\ExtensionInstallForcelist";
                    SdViewCache view3 = new ViewRegExplorer("Browser Applications\\Edge\\32bit NativeMessagingHosts Registry", edgeWow6432Hosts).AsSdView(NameSpace);
                    Enqueue(view3, message);
                    SdViewCache view4 = new ViewRegExplorer("Browser Applications\\Edge\\32bit ExtensionInstallForcelist Registry", edgeWow6432Extensions).AsSdView(NameSpace);
                    Enqueue(view4, message);
                }

                // One collector is reused: Key is changed between the two Collect calls, so each
                // call reads a different key with its subkeys included.
                var edgeManifestFiles = new CollectRegKeysAndValues(userData.DbConfig.PlatformId, message, this)
                                            { 
                                                IsSubKeysCollected = true,
                                                OsRedirection = OsRedirection.IsWin64Share,
                                                Key = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Edge\NativeMessagingHosts"
                                            };
                edgeManifestFiles.Collect();
                edgeManifestFiles.Key = @"HKEY_LOCAL_MACHINE\SOFTWARE\Policies\Microsoft\Edge\ExtensionInstallForcelist";
                edgeManifestFiles.Collect();

            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown so OnExecute can return Canceled; other errors are only
                // logged.
                throw;
            }
            catch (Exception e)
            {
                e.LogDatabase(this, new ObjectName());
            }
        }
    }
}
