/*
 * Checks for and downloads a newer viewer installer. Check starts a background task that, in a
 * sandbox, asks the sandbox service. Otherwise the task fetches a JSON version file, compares it
 * with the running assembly's version and sets the page bar's update flag. DownloadUpdate shows a
 * progress dialog whose worker fetches the installer into the temp folder, verifies its SHA-256
 * against the version file, and reports the outcome through the page bar's download properties.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Security.Cryptography;
using System.Text.Json.Serialization;
using System.Windows;
using Ookii.Dialogs.Wpf;
using Diag.Lib;
using Diag.Sandbox;

namespace Diag.Ui.Pages
{
    public static class ViewerUpdateEndpoint
    {
        public const string BaseUrl = ViewerUpdate.MinetiaShareUrl;
        public const string VersionFile = "BriroZa3.json";
        public const string MsiFile = "BriroZa3.msi";

        /// <summary>
        /// Builds a new Basic authorization header on each read.
        /// </summary>
        public static AuthenticationHeaderValue Authorization => new AuthenticationHeaderValue(
            "Basic", "<BASIC_AUTH_CREDENTIALS>");
    }

    internal class ViewerUpdate
    {
        internal const string MinetiaShareUrl = "https://downloads.example/viewer/";

        internal static AuthenticationHeaderValue AuthenticationHeaderValue => ViewerUpdateEndpoint.Authorization;

        /// <summary>
        /// Both GET helpers block on the shared client using the Basic header, and a non-success
        /// status throws. Their callers run off the UI thread, in the check task and the download
        /// worker.
        /// </summary>
        internal static string GetStringWithAuth(Uri uri)
        {
            using var request = new HttpRequestMessage(HttpMethod.Get, uri);
            request.Headers.Authorization = AuthenticationHeaderValue;
            using var response = Diag.Properties.Current.HttpClient.SendAsync(request).Result;
            response.EnsureSuccessStatusCode();
            return response.Content.ReadAsStringAsync().Result;
        }

        internal static byte[] GetByteArrayWithAuth(Uri uri)
        {
            using var request = new HttpRequestMessage(HttpMethod.Get, uri);
            request.Headers.Authorization = AuthenticationHeaderValue;
            using var response = Diag.Properties.Current.HttpClient.SendAsync(request).Result;
            response.EnsureSuccessStatusCode();
            return response.Content.ReadAsByteArrayAsync().Result;
        }

        private PageBarVm _pageBarVm;

        internal string ViewerFile { get; private set; }

        internal string AvailableVersion { get; private set; }

        private const string BriroZa3Msi = ViewerUpdateEndpoint.MsiFile;
        private const string BriroZa3Json = ViewerUpdateEndpoint.VersionFile;

        /// <summary>
        /// The dialog raises DoWork on a background thread while it shows progress; the constructor
        /// attaches DownloadUpdateFile to that event.
        /// </summary>
        private ProgressDialog _downloadDialog = new ProgressDialog
        {
            WindowTitle = Diag.Properties.Current.ToolName,
            Text = "Downloading the update...",
            Description = string.Empty,
            ShowTimeRemaining = false,
            ShowCancelButton = true,
        };

        /// <summary>
        /// Set only by a successful non-sandbox check; the download worker reads the expected hash
        /// from it.
        /// </summary>
        private DlVersion _dlVersion;

        public ViewerUpdate(PageBarVm pageBarVm)
        {
            _pageBarVm = pageBarVm;
            _downloadDialog.DoWork += DownloadUpdateFile;
        }

        public ViewerUpdate Check()
        {
            System.Threading.Tasks.Task.Run(CheckForUpdate);
            return this;
        }

        public void DownloadUpdate()
        {
            _downloadDialog.ShowDialog(Application.Current.MainWindow);
        }

        /// <summary>
        /// In a sandbox, a null or failed reply leaves the update flag unchanged. Otherwise any
        /// failure, whether network, status, parsing or version format, is logged and also leaves
        /// the flag unchanged.
        /// </summary>
        private void CheckForUpdate()
        {
            if (SandboxServices.IsSandboxed)
            {
                var r = SandboxServices.CheckUpdate();
                if (r == null || !r.Ok) return;
                AvailableVersion = r.Version;
                _pageBarVm.IsViewerUpdateAvail = r.UpdateAvailable;
                return;
            }
            try
            {
                var url = ViewerUpdateEndpoint.BaseUrl + BriroZa3Json;
                LogFile.Current.Write("Downloading file: " + url);
                var jsonString = GetStringWithAuth(new Uri(url));
                _dlVersion = Json.FromJsonString<DlVersion>(jsonString, Json.SystemTextJsonVersion);

                AvailableVersion = _dlVersion.Version;
                var exeVersion = Assembly.GetExecutingAssembly().GetName().Version;
                var compare = _dlVersion.Compare(exeVersion);
                LogFile.Current.Write(
                    $"Downloaded Version file: {BriroZa3Json} has version: {_dlVersion.Version}, Compared to exeVersion: {exeVersion} was {compare}");
                _pageBarVm.IsViewerUpdateAvail = compare > 0;
            }
            catch (Exception err)
            {
                LogFile.Current.Write(err);
            }
        }

        private void DownloadUpdateFile(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                // Clearing Done first ensures that setting it to true at the end is a change the
                // page bar's watcher sees.
                _pageBarVm.IsViewerDownloadDone = false;
                _pageBarVm.IsViewerDownloadError = false;

                var url = ViewerUpdateEndpoint.BaseUrl + BriroZa3Msi;
                var stream = GetByteArrayWithAuth(new Uri(url));
                ViewerFile = Path.Combine(Os.GetEnvironmentTemp(), BriroZa3Msi);
                File.WriteAllBytes(ViewerFile, stream);

                using (var cryptoProvider = SHA256.Create())
                {
                    using (var fileStream = File.OpenRead(ViewerFile))
                    {
                        // The hash is formatted as lowercase hex without dashes, so the expected
                        // value must use the same form to match.
                        var calcSha256 = BitConverter.ToString(cryptoProvider.ComputeHash(fileStream))
                            .Replace("-", string.Empty).ToLowerInvariant();
                        if (!calcSha256.Equals(_dlVersion.Sha256, StringComparison.InvariantCulture))
                        {
                            LogFile.Current.Write($"Downloaded file: {ViewerFile} has a sha256 of: {calcSha256} which is not equal to expected sha256: {_dlVersion.Sha256}");
                            throw new Exception("The update file does not have the expected Sha256 hash.");
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // Status and the error flag are set before Done, so the watcher can read them when
                // Done flips.
                LogFile.Current.Write(err);
                _pageBarVm.ViewerDownloadStatus = "Download error: " + err.Message;
                _pageBarVm.IsViewerDownloadError = true;
            }

            // Done
            _pageBarVm.IsViewerDownloadDone = true;
        }
    }

    internal class DlVersion
    {
        public DlVersion()
        {
        }

        /// <summary>
        /// Parses key=value lines after lowercasing the whole text, so keys match in any case and
        /// values come out lowercase. Lines without '=' and unknown keys are skipped, and only the
        /// text between the first and second '=' is kept. Example: "Version=1.4.0\nSHA256=AB12"
        /// gives Version 1.4.0 and Sha256 ab12. Empty text gives version 0.0.0.
        /// </summary>
        public DlVersion(string dlString)
        {
            LogFile.Current.Write("dlString: " + dlString);

            if (dlString.IsNullOrEmpty())
            {
                Version = "0.0.0";
                return;
            }

            var dlLines = dlString.ToLowerInvariant().Split(new[] {Environment.NewLine, "\n"},
                StringSplitOptions.RemoveEmptyEntries);
            foreach (var dlLine in dlLines)
            {
                if (!dlLine.Contains("="))
                {
                    continue;
                }

                var split = dlLine.Trim().Split('=');
                switch (split[0])
                {
                    case "version":
                        Version = split[1];
                        break;
                    case "sha256":
                        Sha256 = split[1];
                        break;
                    case "created":
                        Created = split[1];
                        break;
                }
            }
        }


        public string Version { get; set; }
        public string Sha256 { get; set; }
        public string Created { get; set; }

        public int Compare(Version currentVers)
        {
            var nowVersion = new Version(Version);
            return nowVersion.CompareTo(currentVers);
        }
    }
}
