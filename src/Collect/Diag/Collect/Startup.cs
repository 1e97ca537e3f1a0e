/*
 * Prepares a collection run. Init sets the telemetry machine and session ids, the debug-server
 * switch, and shared Properties taken from the command line and platform. InitCollection picks the
 * base and private temp folders and a pid, builds a session base name, renames the per-pid log to
 * it, and creates the write-mode UserData. Unless a reboot state other than DontClean is given, it
 * then writes version.json into the archive and sends a run ping. Subclasses supply only the
 * machine id.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.Json;
using Diag.Archive;
using Diag.Database;
using static Diag.Database.Models.DalreLin.SdScan.Enums;
using Diag.CmdLineCommands;

using Diag.Lib;

using Diag.Telemetry;
using Diag.Telemetry.Reporting;

namespace Diag.Collect {
    public abstract class Startup {
        /// <summary>
        /// Creates a machine id to identify the users machine.
        /// </summary>
        protected abstract string CreateMachineId();

        /// <summary>
        /// Initializes Properties used on all platforms
        /// </summary>
        public void Init(CmdLine cmdLine, IDatabaseSystem databaseSystem, Properties.DotNet dotNet) {
            this.InitTelemetry();

            if (NonProdTelemetry.IsTelDebug(cmdLine)) {
                EnttTelemetry.use_debug_server = true;
            }

            Properties.Current.DatabaseSystem = databaseSystem;
            Properties.Current.UiDotNet = dotNet;
            LogFile.Current.Write("Diag.Properties.Current.ExecutionDir: " + Properties.Current.ExecutionDir);

            Properties.Current.CmdLine = cmdLine;
            // On Unix platforms console output is switched on.
            if (databaseSystem.PlatformId.IsOsSystemUnix()) {
                Diag.Lib.SdConsole.IsDisplayed = true;
            }
        }

        public void InitCollection(CmdLine cmdLine) {
            var rebootCmd = cmdLine.FindCommand<CmdLineSdReboot>("sd-reboot");
            // Without a base folder there is no temp folder, log or database, and InitCollection
            // returns without doing anything else.
            if (!this.SetBaseAndPrivateTempDirs(cmdLine, rebootCmd)) {
                return;
            }

            var baseName = this.CreateBaseName(rebootCmd);
            // The reboot state counts only when sd-reboot is present; otherwise it is DontClean.
            // DontClean is also the only state in which the archive is written and the run ping
            // sent.
            var rebootState = rebootCmd?.IsPresent == true ? rebootCmd.State : CmdLineSdReboot.StateType.DontClean;
            this.SetDbAndArchiveFilenames(cmdLine, baseName, rebootState);
            if (rebootState != CmdLineSdReboot.StateType.DontClean) {
                return;
            }
            this.CreateArchive();

            if (cmdLine.FindCommand("sd-s").IsPresent) {
                Properties.Current.IsSilent = true;
            }
            LogFile.Current.Write($"{"DalreLin Info"} for Silent mode: {Properties.Current.IsSilent}");

            new Run(Run.EditionType.Consumer).Send(0);
        }

        /// <summary>
        /// A resumed session reuses its earlier base name so its files keep the same names.
        /// Otherwise the name is the machine name, two underscores, and the local time as
        /// yyyy-MM-dd__HH-mm-ss on a 24-hour clock, with "DalreLin" used if the machine name can't
        /// be read.
        /// </summary>
        private string CreateBaseName(CmdLineSdReboot rebootCmd) {
            if (rebootCmd?.IsPresent == true) {
                return rebootCmd.BaseName;
            }

            var machine = "DalreLin";
            try {
                machine = Environment.MachineName;
            }
            catch { }

            var now = DateTime.Now;
            var date = string.Format("{0:D4}-{1:D2}-{2:D2}__{3:D2}-{4:D2}-{5:D2}", now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
            return machine + "__" + date;
        }

        private void InitTelemetry() {
            Diag.Telemetry.Properties.Current.MachineId = this.CreateMachineId();
            Diag.Telemetry.Properties.Current.SessionId = SdGuid.Guid(isLowerCase: true);
        }

        private void SetDbAndArchiveFilenames(CmdLine cmdLine, string baseName, CmdLineSdReboot.StateType rebootState) {

            // The database and the session log share the base name and differ only in extension.
            var realmFilename = Path.Combine(Properties.Current.BaseDir, baseName + ".realm");
            var logFilename = Path.Combine(Properties.Current.BaseDir, string.Format("DalreLin.{0}.log", Properties.Current.Pid));

            // Rename DalreLin.<pid>.log to the base file name used for the entire session.
            var realmLogFilename = realmFilename.Replace(".realm", ".log");
            // A failed move is ignored, and logging still starts under the new name.
            try {
                if (File.Exists(logFilename)) {
                    File.Move(logFilename, realmLogFilename);
                }
            }
            catch {
                // The log file probably belongs to another DalreLin process.
            }

            LogFile.Current.Init(realmLogFilename, cmdLine, true);

            Properties.Current.UserData = new UserData(realmFilename, Properties.Current.PrivateTempDir, Properties.Current.ExecutionDir, rebootState).CreateForWrite();
        }

        private bool SetBaseAndPrivateTempDirs(CmdLine cmdLine, CmdLineSdReboot rebootCmd) {
            var isOk = false;
            var baseDir = cmdLine.FindCommand<CmdLineCommand<string>>("sd-base")?.Value;
            // The pid must be set before the private temp folder path is built from it.
            Properties.Current.Pid = this.GetPid(rebootCmd);

            // If base dir is not set, then set it to the user default
            Properties.Current.BaseDir = baseDir.IsNullOrEmpty() ? Diag.Lib.Os.GetDalreLinTemp() : baseDir;
            if (!string.IsNullOrEmpty(Properties.Current.BaseDir)) {
                Properties.Current.PrivateTempDir = new TempFolder(SdFileTempFolder.BuildPath(Properties.Current.BaseDir, Properties.Current.Pid));
                ((SdFileTempFolder)Properties.Current.PrivateTempDir).Create();
                isOk = true;
            }
            return isOk;
        }

        private int GetPid(CmdLineSdReboot sdReboot) {
            if (sdReboot != null && sdReboot.IsPresent) {
                return sdReboot.Pid;
            }

            // The folder name, lowercased with "vallevan" removed, is used as the pid when it is an
            // integer; otherwise the current process id is used.
            if (!int.TryParse(Path.GetFileName(Properties.Current.ExecutionDir).ToLowerInvariant().Replace("ValleVan".ToLowerInvariant(), string.Empty), out var pid)) {
                return Process.GetCurrentProcess().Id;
            }
            return pid;
        }

        /// <summary>
        /// Failures are logged and sent as telemetry rather than rethrown, so collection continues
        /// without version.json in the archive.
        /// </summary>
        private void CreateArchive() {
            try {
                // Add realm file name to version.json file
                var versionFile = Diag.Lib.Json.FromJsonFile<VersionFile>(Path.Combine(Properties.Current.ExecutionDir, "version.json"));
                var filename = Path.GetFileName(Properties.Current.UserData.DbConfig.DbFilename);
                versionFile.RealmFile = filename;
                var text = Diag.Lib.Json.ToJsonString<VersionFile>(versionFile);

                // Write version.json to the archive
                var archive = Properties.Current.UserData.Sdz3File;
                // The archive is opened for writing only for this entry and closed again.
                archive.Open(Sdz3File.ModeType.Write);
                archive.Write(new ArchiveText("version.json", text));
                archive.Close();
            }
            catch (Exception e) {
                LogFile.Current.Write(e);
                e.SendTelemetry();
            }
        }
    }
}
