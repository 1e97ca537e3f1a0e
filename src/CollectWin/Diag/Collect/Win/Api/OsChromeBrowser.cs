/*
 * Records whether Chrome is installed, its extensions and two of its registry areas. OnExecute
 * runs CollectChrome first: it finds chrome.exe through the App Paths key, queues a browser record
 * with the file's product version, and then parses every manifest.json under the default profile's
 * Extensions folder. CollectChromeRegKeys then queues registry views and collects the
 * NativeMessagingHosts and ExtensionInstallForcelist keys. Registry failures are logged inside
 * that method, so only an exception from CollectChrome makes the command report an error, and such
 * an exception also skips the registry step.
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
using Microsoft.Win32;

namespace Diag.Collect.Win.Api
{
    public class OsChromeBrowser : DbWriteCmd
    {
        public override string NameSpace { get => new ObjectName().Namespace; }

        protected override string InitialTitle { get => "Collecting Chrome Browser Information"; }

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                CollectChrome(message, userData.DbConfig);
                CollectChromeRegKeys(userData, message);
                return CmdResult.Ok();
            }
            catch (OperationCanceledException) { return CmdResult.Canceled(); }
            catch (Exception ex)
            {
                ex.LogDatabase(this, new ObjectName(), SdCmdLog.Enums.LogType.Error);
                return CmdResult.ErrorExceptionReported(ex.Message);
            }
        }

        private void CollectChromeRegKeys(UserData userData, Message message)
        {
            try
            {
                // Each of these two keys is used twice: once as an explorer view and again by
                // CollectRegKeysAndValues below.
                const string key = @"HKEY_LOCAL_MACHINE\SOFTWARE\Google\Chrome\NativeMessagingHosts";
                const string key2 = @"HKEY_LOCAL_MACHINE\SOFTWARE\Policies\Google\Chrome\ExtensionInstallForcelist";

                var sdObject = new ViewRegExplorer(@"Browser Applications\Chrome\NativeMessagingHosts Registry", key).AsSdView(NameSpace);
                Enqueue(sdObject, message);

                sdObject = new ViewRegExplorer(@"Browser Applications\Chrome\ExtensionInstallForcelist Registry", key2).AsSdView(NameSpace);
                Enqueue(sdObject, message);
                // On 64-bit platforms the WOW6432Node copies of both keys are queued as separate
                // views, so the 32-bit registry entries appear as well.
                if (userData.DbConfig.PlatformId.IsWin64())
                {
                    const string key32 = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Google\Chrome\NativeMessagingHosts";
                    const string key32_2 = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Policies\Google\Chrome\ExtensionInstallForcelist";

                    sdObject = new ViewRegExplorer(@"Browser Applications\Chrome\32bit NativeMessagingHosts Registry", key32).AsSdView(NameSpace);
                    Enqueue(sdObject, message);

                    sdObject = new ViewRegExplorer(@"Browser Applications\Chrome\32bit ExtensionInstallForcelist Registry", key32_2).AsSdView(NameSpace);
                    Enqueue(sdObject, message);
                }

                // One collector is reused: it runs for key, then Key is swapped to key2 and it
                // runs again with the same settings, including subkeys and OsRedirection.Both.
                var collectReg = new CollectRegKeysAndValues(userData.DbConfig.PlatformId, message, this)
                {
                    IsSubKeysCollected = true,
                    OsRedirection = OsRedirection.Both,
                    Key = key
                };

                collectReg.Collect();
                collectReg.Key = key2;
                collectReg.Collect();
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                // Other errors are logged and swallowed here, so OnExecute still returns Ok;
                // cancellation is rethrown above so OnExecute can report Canceled.
                ex.LogDatabase(this, new ObjectName(), Database.Models.DalreLin.SdCmdLog.Enums.LogType.Error);
            }
        }

        private void CollectChrome(Message message, IDbConfig db)
        {
            // Without a resolvable chrome.exe, no browser record is queued and no extensions are
            // scanned.
            if (!IsChromeInstalled(out string name, out string version)) { return; }

            var sdObject = new WinBrowserAppCache
            {
                Name = name,
                Version = version,
            };
            Enqueue(sdObject, message);

            //https://support.google.com/chrome/a/answer/6089143?hl=en
            //https://support.google.com/chrome/a/answer/9102675?hl=en
            //https://developer.chrome.com/extensions/external_extensions
            //HKEY_LOCAL_MACHINE\SOFTWARE\Policies\Google\Chrome\ExtensionInstallForcelist
            //HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Policies\Google\Chrome\ExtensionInstallForcelist
            try
            {
                // FirstOrDefault yields null when the mapped path produces no result, and
                // extension scanning is then skipped.
                string homeFolder = new FromSdMap().From(@"%MsftOs.Dir.LocalApplicationData%\Google\Chrome\User Data\Default\Extensions").FirstOrDefault();
                if (homeFolder == null) { return; }
                // The search is recursive, so manifests at any depth are read; CollectExtension
                // logs its own failures, so one bad manifest does not stop the loop.
                foreach (var v in Directory.EnumerateFiles(homeFolder, "manifest.json", SearchOption.AllDirectories))
                {
                    CollectExtension(name, v, message, this);
                }
            }
            catch (DirectoryNotFoundException) { }
        }

        private bool IsChromeInstalled(out string name, out string version)
        {
            name = "Google Chrome";
            version = string.Empty;

            //HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths
            try
            {
                // Only the 64-bit registry view is opened, and an invalid key is taken to mean
                // Chrome is not installed.
                using (var regKey = new RegKey(OsRedirection.Only64, @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\chrome.exe").Open())
                {
                    if (!regKey.IsValid) { return false; }
                    // The key's default value is used as the executable path, and that file's
                    // product version becomes the reported version. If the path is not a readable
                    // file, the exception falls to the catch and the method returns false even
                    // though the key exists.
                    var v = FileVersionInfo.GetVersionInfo(regKey.GetValueAsString("", "Google Chrome"));
                    version = v.ProductVersion;
                    return true;
                }
            }
            catch { return false; }
        }

        /// <summary>
        /// Reads and parses one manifest and keeps the raw JSON text on the parsed object; any
        /// failure is logged through sdCmdLogInfo rather than thrown.
        /// </summary>
        internal static void CollectExtension(string browserName, string file, Message message, ISdCmdLogInfo sdCmdLogInfo)
        {
            //https://developer.chrome.com/extensions/declare_permissions
            //https://developer.chrome.com/extensions/native_client#use
            //https://developer.chrome.com/extensions/manifest/externally_connectable
            //https://developer.chrome.com/extensions/external_extensions
            try
            {
                var jsonString = File.ReadAllText(file);
                ChromeApp app = Json.FromJsonString<ChromeApp>(jsonString);
                // A manifest that deserializes to null is skipped without logging.
                if (app == null) { return; }
                app.manifestJson = jsonString;

                string path = $@"_locales\{app.default_locale}\messages.json";
                string global = Path.Combine(Directory.GetParent(file).FullName, path);
            }
            catch (Exception ex)
            {
                ex.LogDatabase(sdCmdLogInfo, new ObjectName(), SdCmdLog.Enums.LogType.Error);
            }
        }

        /// <summary>
        /// The lower-case property names mirror the manifest's JSON keys; manifestJson has no such
        /// key and is filled in after parsing.
        /// </summary>
        private class ChromeApp
        {
            public string name { get; set; }
            public string version { get; set; }
            public string default_locale { get; set; }
            public string description { get; set; }
            public string manifestJson { get; set; }
        }
    }
}
