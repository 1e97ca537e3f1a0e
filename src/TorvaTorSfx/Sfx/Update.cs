/*
 * Tracks the self-update state and performs the replacement step inside the newly downloaded
 * executable. InitStateFromCmdLine picks the state from command-line flags in a fixed priority.
 * When started with "sd-update", IsSdUpdateSuccess waits for the old process to exit and copies
 * this exe over the old file. Unless "sd-update-only" is given, it then starts the old path again
 * with "sd-updated", which the restarted program maps to the Updated state.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Diag.CmdLineCommands;

namespace Diag.Sfx {
    public class Update {
        public enum StateType { NotChecked, CheckForUpdate, NotUpdating, Update, Updated }

        public StateType State { get; set; }

        private CmdLine _cmdLine;
        private ExecutingAssembly _executingAssembly;

        public Update(ExecutingAssembly executingAssembly, CmdLine cmdLine) {
            _executingAssembly = executingAssembly;
            _cmdLine = cmdLine;
        }

        public delegate void SetFileWritePermission(string file);

        /// <summary>
        /// Precedence: sd-noup and sd-reboot turn updating off before sd-update or sd-updated are
        /// looked at, so "sd-update ... sd-noup" yields NotUpdating. With no flag present the state
        /// is CheckForUpdate.
        /// </summary>
        public StateType InitStateFromCmdLine() {
            var sdNoup = _cmdLine.FindCommand("sd-noup");
            if (sdNoup.IsPresent) {
                State = StateType.NotUpdating;
                return State;
            }

            var sdReboot = _cmdLine.FindCommand<CmdLineSdReboot>("sd-reboot");
            if (sdReboot?.IsPresent ?? false) {
                State = StateType.NotUpdating;
                return State;
            }

            var sdUpdate = _cmdLine.FindCommand<CmdLineUpdate>("sd-update");
            if (sdUpdate.IsPresent) {
                State = StateType.Update;
                return State;
            }

            var sdUpdated = _cmdLine.FindCommand<CmdLineUpdate>("sd-updated");
            if (sdUpdated.IsPresent) {
                State = StateType.Updated;
                return State;
            }

            State = StateType.CheckForUpdate;
            return State;
        }

        /// <summary>
        /// Returns true when the copy succeeded and either sd-update-only is present or the restart
        /// launched. Returns false when sd-update is absent, the wait or copy fails, the restart
        /// fails, or any exception occurs.
        /// </summary>
        public bool IsSdUpdateSuccess(SetFileWritePermission setFileWritePermission) {
            try {
                LogFile.Current.Write(string.Format("IsSdUpdateSuccess 1 _cmdLine is null: {0}", _cmdLine == null));
                var sdUpdate = _cmdLine?.FindCommand<CmdLineUpdate>("sd-update");
                if (sdUpdate == null || !sdUpdate.IsPresent) {
                    LogFile.Current.Write("CmdLineUpdate named 'sd-update' is not present");
                    return false;
                }

                if (!IsSdUpdateSuccess(sdUpdate, setFileWritePermission)) {
                    LogFile.Current.Write("IsSdUpdateSuccess 2");
                    return false;
                }

                var sdUpdateOnly = _cmdLine.FindCommand("sd-update-only");
                if (sdUpdateOnly?.IsPresent ?? false) {
                    LogFile.Current.Write("Exiting after copying file as command line is present: 'sd-update-only'");
                    return true;
                }

                LogFile.Current.Write("IsSdUpdateSuccess 3");
                var thisProcessId = Process.GetCurrentProcess().Id;
                // The restarted program gets "sd-updated", this process id and this exe path, plus
                // the remaining original arguments. It is started from sdUpdate.ProcessName, the
                // file just overwritten.
                var cmds = string.Format("{0} {1} {2}", "sd-updated", thisProcessId, CmdLine.AddQuotesIfSpaces(_executingAssembly.ExeFile));

                var cmdLineArgs = _cmdLine.ArgsWithoutSdUpdate();
                if (cmdLineArgs.Length > 0)
                    cmds += " " + cmdLineArgs;

                LogFile.Current.Write("IsSdUpdateSuccess 4");
                var proc = Process.Start(new ProcessStartInfo(sdUpdate.ProcessName, cmds));
                if (proc == null || proc.HasExited) {
                    LogFile.Current.Write("Unable to restart after file was copied: " + sdUpdate.ProcessName);
                    return false;
                }

                LogFile.Current.Write("Restarted after file was copied: " + sdUpdate.ProcessName);
                return true;
            } catch (Exception ex) {
                LogFile.Current.Write(ex);
                return false;
            }
        }

        /// <summary>
        /// Waits up to about ten seconds (ten 1-second polls) for the old process to exit before
        /// copying. An ArgumentException from GetProcessById means no such process is running and
        /// is treated as already exited. If the process is still running after the wait, nothing is
        /// copied and false is returned.
        /// </summary>
        private bool IsSdUpdateSuccess(CmdLineUpdate cmd, SetFileWritePermission setFileWritePermission) {
            var thisExe = _executingAssembly.ExeFile;

            LogFile.Current.Write(string.Format("Updating ProcessId: {0}, Process: {1}", cmd.ProcessId, cmd.ProcessName));
            try {
                var proc = Process.GetProcessById(cmd.ProcessId);
                if (proc.HasExited) return IsCopyTo(thisExe, cmd.ProcessName, setFileWritePermission);

                for (var ii = 0; ii < 10; ii++) {
                    Thread.Sleep(1000);
                    if (proc.HasExited) return IsCopyTo(thisExe, cmd.ProcessName, setFileWritePermission);
                }

                LogFile.Current.Write(string.Format("Process has not exited: ProcessId: {0}, file: {1}", cmd.ProcessId, cmd.ProcessName));
            } catch (ArgumentException) {
                return IsCopyTo(thisExe, cmd.ProcessName, setFileWritePermission);
            } catch (Exception ex) {
                LogFile.Current.Write(ex);
            }

            return false;
        }

        /// <summary>
        /// Only overwrites an existing destination; a missing dest is logged and returns false, so
        /// no new file is created. setFileWritePermission runs on dest before the copy.
        /// </summary>
        private static bool IsCopyTo(string source, string dest, SetFileWritePermission setFileWritePermission) {
            try {
                if (File.Exists(dest)) {
                    if (setFileWritePermission != null)
                        setFileWritePermission.Invoke(dest);

                    File.Copy(source, dest, true);
                    LogFile.Current.Write("thisExe: " + source + " copied over " + dest);
                    return true;
                }

                LogFile.Current.Write("file does not exist: " + dest);
            } catch (Exception ex) {
                LogFile.Current.Write(ex, "source: " + source + ", dest: " + dest);
            }

            return false;
        }


    }
}
