/*
 * Log command that waits until logging.conf disappears from the product's base directory, checking
 * once per second, and then reports success. Dir comes from the same SpeServer.Dir.Base map key
 * that Spe9LogFile uses, so both commands target the same file. There is no timeout: the run
 * returns only once the file is gone or an exception is caught.
 */
using Diag.Collect.LogProd;
using Diag.Collect.Win.LogCmds;
using Diag.Database.Models.DalreLin;
using static Diag.Database.Models.DalreLin.SdLogCmd.Enums;
using Diag.Lib;
using System;
using System.IO;

namespace Diag.Collect.Products.Win.Pe.Server.LogUi {
   [SdJsonDerivedType(typeof(Spe9LogFileMonitor), "Diag.Collect.Products.Win.Pe.Server.LogUi.Spe9LogFileMonitor", typeof(ILogCmd))]
   public class Spe9LogFileMonitor : LogCmdWin, IHasSdJsonDerivedType {

      public override string LogCmdName => "Spe9LoggingConfMonitor";
      public string Dir { get; set; }

      public Spe9LogFileMonitor(StageType stage, string purpose) : base(stage, purpose) {
      }

      public static Spe9LogFileMonitor Create(StageType stage, string purpose, UserData userData) => new Spe9LogFileMonitor(stage, purpose) {
         Dir = userData.SdMaps.Find("SpeServer.Dir.Base")
      };

      protected override void OnLogRun(LogCmdStatus cmdStatus, SdLogCmdCache sdLogCmd) {
         MonitorFile(cmdStatus, sdLogCmd);
      }

      /// <summary>
      /// This blocks the calling thread for as long as the file exists.
      /// </summary>
      private void MonitorFile(LogCmdStatus cmdStatus, SdLogCmdCache sdLogCmd) {
         try {
            var file = Path.Combine(Dir, "logging.conf");
            sdLogCmd.Change = $"Monitoring for file to be removed: {file}";

            // If the file is already absent the loop is skipped and success is reported at once.
            while (File.Exists(file)) {
               System.Threading.Thread.Sleep(1000);
            }
            sdLogCmd.Change = $"File has been removed: {file}";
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
