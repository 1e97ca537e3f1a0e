/*
 * Checks a remote version file against the running executable. When the remote version is newer,
 * UpdateFile downloads the update, checks its SHA-256 against the version file and launches it
 * with "sd-update", this process id and this exe path, so the new binary can take this one's
 * place. VersionFile produces the DlVersion that UpdateFile needs, so the two are called in that
 * order. Both use the shared HttpClient from ValleVanProperties.Current and block on its async
 * calls through Result. Failures are logged and reported as UnableToDownload.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text.Json;
using Diag.Lib;

namespace Diag.Sfx {
    /// <summary>
    /// Descriptor deserialized from the version file; Version stays "0.0.0" when the JSON omits it.
    /// </summary>
    public class DlVersion {
        public const string UnknownUrlVersion = "Unable to determine current version";
        public const string UnableToDownload = "Unable to download the update";
        public const string LatestVersion = "This is the latest version";
        public const string DownloadingUpdate = "Downloading update";

        public string Version { get; set; } = "0.0.0";

        public string Created { get; set; }

        public string Sha256 { get; set; }

        /// <summary>
        /// Positive when this descriptor's version is newer: Version "1.2.0" against "1.1.9"
        /// returns 1. System.Version throws on strings such as "1" or "abc"; VersionFile catches
        /// this.
        /// </summary>
        public int Compare(string version) {
            var other = new System.Version(version);
            var dlVersion = new System.Version(Version);
            return dlVersion.CompareTo(other);
        }
    }

    public class Download {
        public enum StatusType { UnableToDownload, UpdateAvailable, LatestVersion, ExitAsUpdated }

        public delegate void SetFileExecutePermission(string file);

        // TORVATOR_DOWNLOADS_URL points the downloads at another server (stubs/Downloads stands in here).
        private static string DownloadsUrl => Environment.GetEnvironmentVariable("TORVATOR_DOWNLOADS_URL") ?? "https://downloads.example/tool/";


        /// <summary>
        /// Returns UpdateAvailable only when the remote version is strictly greater. An equal or
        /// older version sets update.State to NotUpdating. Any failure (URI, HTTP, JSON or version
        /// format) returns UnableToDownload with dlVersion null.
        /// </summary>
        public static StatusType VersionFile(string versionFile, string exeVersion, Update update, out DlVersion dlVersion) {
            try {
                var url = DownloadsUrl + versionFile;
                LogFile.Current.Write("Downloading file: " + url);
                var theUri = new Uri(url);

                var httpClient = ValleVanProperties.Current.HttpClient;
                // Set on the shared client's default headers, so later requests through that
                // client, including UpdateFile's download, carry it too.
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", "<BASIC_AUTH_CREDENTIALS>");

                try {
                    var str = httpClient.GetStringAsync(theUri).Result;
                    dlVersion = Json.FromJsonString<DlVersion>(str, Json.SystemTextJsonVersion);

                    var compare = dlVersion.Compare(exeVersion);
                    LogFile.Current.Write(string.Format("Version file: {0} has version: {1}, Compared to exeVersion: {2} was {3}", versionFile, dlVersion.Version, exeVersion, compare));

                    if (compare > 0) return StatusType.UpdateAvailable;

                    update.State = Update.StateType.NotUpdating;
                    return StatusType.LatestVersion;
                } catch (Exception ex) {
                    LogFile.Current.Write(ex);
                    dlVersion = null;
                    return StatusType.UnableToDownload;
                }
            } catch (Exception ex) {
                LogFile.Current.Write(ex);
                dlVersion = null;
                return StatusType.UnableToDownload;
            }
        }

        public static StatusType UpdateFile(string updateFileName, DlVersion dlVersion, SetFileExecutePermission setFileExecutePermission) {
            LogFile.Current.Write("updateFileName: " + updateFileName + ", dlVersion.Version: " + dlVersion?.Version + ", dlVersion.Sha256: " + dlVersion?.Sha256);

            // The download folder must already exist; this method checks for it but does not
            // create it.
            var downloadDir = TempFolder.BuildPath(ValleVanProperties.Current.BaseDir, "SdDl", 0);
            if (!BaseDir.IsDirExists(downloadDir)) {
                LogFile.Current.Write("Unable to download the update as dir does not exist: " + downloadDir);
                ValleVanProperties.Current.Update.State = Update.StateType.NotUpdating;
                return StatusType.UnableToDownload;
            }

            var downloadFile = Path.Combine(downloadDir, updateFileName);

            try {
                var url = DownloadsUrl + updateFileName;
                var theUri = new Uri(url);

                var byteArray = ValleVanProperties.Current.HttpClient.GetByteArrayAsync(theUri).Result;
                File.WriteAllBytes(downloadFile, byteArray);

                if (!File.Exists(downloadFile)) {
                    LogFile.Current.Write("Exiting as updated file does not exist: " + downloadFile);
                    return StatusType.UnableToDownload;
                }

                using var sha256 = SHA256.Create();
                using var fileStream = File.OpenRead(downloadFile);
                // Hex digest, lower-cased with the dashes removed, giving 64 characters. The
                // comparison is exact, so a Sha256 value written in upper case would not match.
                var hashString = BitConverter.ToString(sha256.ComputeHash(fileStream)).Replace("-", "").ToLowerInvariant();

                if (!hashString.Equals(dlVersion.Sha256, StringComparison.InvariantCulture)) {
                    LogFile.Current.Write("Downloaded file: " + updateFileName + " has a sha256 of: " + hashString + " which is not equal to expected sha256: " + dlVersion.Sha256);
                    return StatusType.UnableToDownload;
                }

                var thisProcessId = Process.GetCurrentProcess().Id;
                var thisExe = ValleVanProperties.Current.ExecutingAssembly.ExeFile;

                // Arguments are "sd-update", this process id and this exe's path, followed by the
                // original arguments as returned by ArgsWithoutSdUpdate. Update.IsSdUpdateSuccess
                // in the launched process reads them to wait for this process and copy over its
                // file.
                var cmds = string.Format("{0} {1} {2}", "sd-update", thisProcessId, CmdLine.AddQuotesIfSpaces(thisExe));

                var cmdLineArgs = ValleVanProperties.Current.CmdLine.ArgsWithoutSdUpdate();
                if (cmdLineArgs.Length > 0) cmds += " " + cmdLineArgs;

                if (setFileExecutePermission != null)
                    setFileExecutePermission.Invoke(downloadFile);

                LogFile.Current.Write("Execute downloaded file: " + downloadFile + " with args: " + cmds);
                var proc = Process.Start(new ProcessStartInfo(downloadFile, cmds));
                // ExitAsUpdated tells the caller this process should exit so the launched binary
                // can overwrite its file. A process that has already exited counts as failure.
                if (proc == null || proc.HasExited) {
                    LogFile.Current.Write("Unable to download the update as process has exited: " + downloadFile);
                    ValleVanProperties.Current.Update.State = Update.StateType.NotUpdating;
                    return StatusType.UnableToDownload;
                }

                return StatusType.ExitAsUpdated;
            } catch (Exception ex) {
                LogFile.Current.Write(string.Format("{0} due to Exception: {1}", DlVersion.UnableToDownload, ex));
                ValleVanProperties.Current.Update.State = Update.StateType.NotUpdating;
                return StatusType.UnableToDownload;
            }
        }
    }
}
