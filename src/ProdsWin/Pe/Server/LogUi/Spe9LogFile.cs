/*
 * Log command that writes logging.conf into the product's base directory to switch CSAPI debug
 * logging on or off. Create copies the level, section, size limit and file count from the UI
 * state. It also points the log at SpeCsapi.log in a SpeCsapi folder under the trace sessions
 * directory, creating that folder. At run time a stage with the Enable flag writes the file with
 * CSAPI_DEBUG_LOG_ENABLE=true, and any other stage rewrites it with false. Progress text goes to
 * sdLogCmd.Change and the outcome to cmdStatus, and exceptions are logged and reported as an Error
 * status rather than thrown.
 */
using Diag.Collect.LogProd;
using Diag.Collect.Win.LogCmds;
using static Diag.Database.Models.DalreLin.SdLogCmd.Enums;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using System;
using System.IO;

namespace Diag.Collect.Products.Win.Pe.Server.LogUi {
   /// <summary>
   /// Registers this type under this discriminator string as an ILogCmd for JSON (de)serialization.
   /// </summary>
   [SdJsonDerivedType(typeof(Spe9LogFile), "Diag.Collect.Products.Win.Pe.Server.LogUi.Spe9LogFile", typeof(ILogCmd))]
   public class Spe9LogFile : LogCmdWin, IHasSdJsonDerivedType {
      internal const string LoggingConf = "logging.conf";

      public override string LogCmdName => "Spe9LoggingConfCreate";

      public string Dir { get; set; }
      public string LogToFile { get; set; }
      public int Level { get; set; }
      public string Section { get; set; }
      public long FileSizeLimit { get; set; }
      public int MaxLogFiles { get; set; }

      public Spe9LogFile() {
      }

      public Spe9LogFile(StageType stage, string purpose) : base(stage, purpose) {
      }

      public static Spe9LogFile Create(StageType stage, string purpose, PeServerUiState peServerUiState, UserData userData) {
         var destinationDirectory = Path.Combine(userData.TraceSessionsDir, "SpeCsapi");
         // The folder is created during Create, before the command ever runs.
         if (!Directory.Exists(destinationDirectory)) { Directory.CreateDirectory(destinationDirectory); }
         var logFile = Path.Combine(destinationDirectory, "SpeCsapi.log");

         // The values are copied now, so later edits in the dialog do not reach this command, and
         // a null CsApiLogStatus throws here.
         return new Spe9LogFile(stage, purpose) {
            Dir = userData.SdMaps.Find("SpeServer.Dir.Base"),
            LogToFile = logFile,
            Level = peServerUiState.CsApiLogStatus.Level,
            Section = peServerUiState.Section,
            FileSizeLimit = peServerUiState.FileSizeLimit,
            MaxLogFiles = peServerUiState.MaxLogFiles
         };
      }

      protected override void OnLogRun(LogCmdStatus cmdStatus, SdLogCmdCache sdLogCmd) {
         var file = Path.Combine(Dir, LoggingConf);

         // HasFlag matches any stage that includes the Enable bit, even combined with other flags.
         if (cmdStatus.Stage.HasFlag(StageType.Enable)) {
            Enable(cmdStatus, sdLogCmd, file);
         }
         else {
            Disable(cmdStatus, sdLogCmd, file);
         }
      }

      private void Enable(LogCmdStatus cmdStatus, SdLogCmdCache sdLogCmd, string file) {
         try {
            sdLogCmd.Change = $"Creating file to enable logging: {file}";
            // File.CreateText overwrites an existing logging.conf, so the last run decides its
            // content.
            CreateFile(true, file);
            sdLogCmd.Change = $"Product logging has been enabled";
            cmdStatus.Status = StatusType.Success;
         }
         catch (Exception e) {
            LogFile.Current.Write(e);
            cmdStatus.Status = StatusType.Error;
            cmdStatus.Error = e.Message;
         }
      }

      private void Disable(LogCmdStatus cmdStatus, SdLogCmdCache sdLogCmd, string file) {
         try {
            sdLogCmd.Change = $"Creating file to disable logging: {file}";
            // Disabling rewrites the file with the enable flag set to false rather than deleting
            // it.
            CreateFile(false, file);
            sdLogCmd.Change = $"Product logging has been disabled";
            cmdStatus.Status = StatusType.Success;
         }
         catch (Exception e) {
            LogFile.Current.Write(e);
            cmdStatus.Status = StatusType.Error;
            cmdStatus.Error = e.Message;
         }
      }

      /// <summary>
      /// For Info, size 1000 and 3 files, the lines include CSAPI_DEBUG_LEVEL=4,
      /// CSAPI_DEBUG_FILE_SIZE_LIMIT=1000 and CSAPI_DEBUG_MAX_LOG_FILES=3 under [csapi-log-config].
      /// </summary>
      private void CreateFile(bool isEnabled, string file) {

         // Disposing the writer flushes and closes the file before the caller marks Success.
         using (var writer = File.CreateText(file)) {
            writer.WriteLine("[csapi-log-config]");

            var enableCondition = isEnabled ? "true" : "false";
            writer.WriteLine("CSAPI_DEBUG_LOG_ENABLE=" + enableCondition);
            writer.WriteLine("CSAPI_DEBUG_LOG=" + LogToFile);
            writer.WriteLine($"CSAPI_DEBUG_LEVEL={Level}");
            writer.WriteLine("CSAPI_DEBUG_SECTION=" + Section);
            writer.WriteLine($"CSAPI_DEBUG_FILE_SIZE_LIMIT={FileSizeLimit}");
            writer.WriteLine($"CSAPI_DEBUG_MAX_LOG_FILES={MaxLogFiles}");
         }
      }

      private void MonitorFile(LogCmdStatus cmdStatus, SdLogCmd sdLogCmd, string file) {
         try {
            sdLogCmd.Change = $"Monitoring for file to be removed: {file}";

            while (File.Exists(file)) {
               System.Threading.Thread.Sleep(1000);
            }

            cmdStatus.Status = StatusType.Success;
         }
         catch (Exception e) {
            LogFile.Current.Write(e);
            cmdStatus.Status = StatusType.Error;
            cmdStatus.Error = e.Message;
         }
      }
   }
}
