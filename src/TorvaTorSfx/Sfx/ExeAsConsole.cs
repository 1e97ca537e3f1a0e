/*
 * Runs the console side of the launcher: an optional update check and download with status lines,
 * then launching the extracted tool and waiting for it. IsUpdateAvailable contacts the server only
 * when the state is NotChecked or CheckForUpdate; its DlVersion output feeds UpdateFile.
 * LaunchAndWait starts the tool with the base directory appended as "sd-base" and polls every two
 * seconds until the tool exits. It then releases DLL handles and removes the extraction folder
 * and, if empty, the base directory. Status lines are skipped in silent mode.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Diag.CmdLineCommands;
using Diag.Lib;

namespace Diag.Sfx {
    public class ExeAsConsole {
        private ExecutingAssembly _executingAssembly;
        private CmdLine _cmdLine;
        private Update _update;

        public ExeAsConsole(ExecutingAssembly executingAssembly, CmdLine cmdLine, Update update) {
            _executingAssembly = executingAssembly;
            _cmdLine = cmdLine;
            _update = update;
        }

        /// <summary>
        /// The other states (NotUpdating, Update, Updated) skip the network and return false with
        /// dlVersion null.
        /// </summary>
        public bool IsUpdateAvailable(Update.StateType stateType, string dlVersionFilename, out DlVersion dlVersion) {
            if (stateType == Update.StateType.NotChecked || stateType == Update.StateType.CheckForUpdate)
                return IsUpdateAvailable(dlVersionFilename, out dlVersion);

            LogFile.Current.Write(string.Format("returning false for StateType: {0}", stateType));
            dlVersion = null;
            return false;
        }


        public Download.StatusType UpdateFile(string updateFileName, DlVersion dlVersion, Download.SetFileExecutePermission setFileExecutePermission) {
            ConsoleBannerStatus("Downloading update Alvovio Diagnostic Tool");
            var result = Download.UpdateFile(updateFileName, dlVersion, setFileExecutePermission);

            if (result == Download.StatusType.ExitAsUpdated) {
                ConsoleBannerStatus("Running updated Alvovio Diagnostic Tool");
                return Download.StatusType.ExitAsUpdated;
            }

            ConsoleBannerStatus("Unable to update");
            return result;
        }

        /// <summary>
        /// Returns Ok once the child has exited, whatever the child's own exit code. Returns
        /// ErrorUnknown when the child does not start or an exception is thrown.
        /// </summary>
        public SfxExit.Code LaunchAndWait(string sfxDir, string sfxExe) {
            ConsoleBannerStatus("Launching Alvovio Diagnostic Tool");
            try {
                // The field outlives a single call and is set by the Exited handler, so it is
                // cleared before each launch.
                _processHasExited = false;
                var exeFile = Path.Combine(sfxDir, sfxExe); 
                var cmdLineArgs = ValleVanProperties.Current.CmdLine.ArgsWithoutSdUpdate();

                var exists = File.Exists(exeFile);

                cmdLineArgs = cmdLineArgs + " sd-base " + CmdLine.AddQuotesIfSpaces(ValleVanProperties.Current.BaseDir);
                LogFile.Current.Write(string.Format("Starting Exists: {0}, file: {1}, with args: {2}", exists, exeFile, cmdLineArgs));
                    
                // The tool starts with the extraction folder as its current directory.
                var proc = Process.Start(new ProcessStartInfo(exeFile, cmdLineArgs) { WorkingDirectory = sfxDir });
                if (proc == null || proc.HasExited) {
                    // Cleanup also runs when the process did not start, so extracted files are
                    // removed in that case as well.
                    DllVerify.ReleaseAllFileHandles();
                    SdFileCleanup.CleanupDirAndParent(sfxDir, ValleVanProperties.Current.BaseDir, true);
                    LogFile.Current.Write(string.Format("Process did not start, exiting with: {0}", SfxExit.Code.ErrorUnknown));
                    return SfxExit.Code.ErrorUnknown;
                }

                // Process raises Exited only when EnableRaisingEvents is true; the loop below also
                // checks HasExited directly.
                proc.Exited += new EventHandler(ProcessExited);

                LogFile.Current.Write("Waiting for process to exit");
                while (true) {
                    // With a 2-second poll, cleanup starts up to about two seconds after the tool
                    // exits.
                    if (proc.HasExited || _processHasExited) {
                        DllVerify.ReleaseAllFileHandles();
                        SdFileCleanup.CleanupDirAndParent(sfxDir, ValleVanProperties.Current.BaseDir, true);
                        break;
                    }

                    Thread.Sleep(2000);
                }

                LogFile.Current.Write("Process has exited");
                return SfxExit.Code.Ok;
            } catch(Exception ex) {
                LogFile.Current.Write(ex, "Process exited with exception");
                return SfxExit.Code.ErrorUnknown;
            }
        }

        private bool _processHasExited;
        private void ProcessExited(object sender, EventArgs e) {
            _processHasExited = true;
        }

        /// <summary>
        /// Maps VersionFile's status to a banner line. Any status other than LatestVersion or
        /// UnableToDownload, including UpdateAvailable, returns true.
        /// </summary>
        private bool IsUpdateAvailable(string dlVersionFilename, out DlVersion dlVersion) {
            ConsoleBannerStart();
            var status = Download.VersionFile(dlVersionFilename, _executingAssembly.Version, _update, out dlVersion);
            LogFile.Current.Write(string.Format("Download.VersionFile returned: status: {0}, sha256:{1}", status, dlVersion?.Sha256));

            switch (status) {
                case Download.StatusType.LatestVersion:
                    ConsoleBannerStatus(DlVersion.LatestVersion);
                    return false;
                case Download.StatusType.UnableToDownload:
                    ConsoleBannerStatus(DlVersion.UnknownUrlVersion);
                    return false;
                case Download.StatusType.UpdateAvailable:
                default:
                    ConsoleBannerStatus(DlVersion.DownloadingUpdate);
                    break;
            }

            return true;
        }

        /// <summary>
        /// Silent mode suppresses the banner here, on top of SdConsole's own "sd-s" switch.
        /// </summary>
        private void ConsoleBannerStart() {
            if (_cmdLine.IsSilent) return;

            SdConsole.WriteLine("Alvovio Diagnostic Tool");
            SdConsole.WriteLine("Version: " + _executingAssembly.Version.ToMinetiaVersion()); 
            SdConsole.WriteLine("Released: " + _executingAssembly.ReleasedDate);
        }
        private void ConsoleBannerStatus(string status) {
            if (_cmdLine.IsSilent) return;
            SdConsole.WriteLine("Status: " + status);
        }
    }
}
