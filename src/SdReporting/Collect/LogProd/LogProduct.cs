/*
 * Groups the log actions of one product and rolls their stage membership and reboot needs up to
 * product level. InitUi passes the product title down to the UI of every action.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Diag.Database.Models.DalreLin;

namespace Diag.Collect.LogProd
{
    /// <summary>
    ///  JsonDerivedType must exist to support $type for inherited classes 
    /// </summary>

    [JsonDerivedType(typeof(LogProduct), "Diag.Collect.LogProd.LogProduct")] // Support derived classes
    public class LogProduct
    {
        public string ProductTitle { get; set; }
        public string ProductShortName { get; set; }
        public List<LogAction> LogActions { get; set; }
        public bool IsRebootStageNeeded => GetIsRebootStageNeeded();
        public string LogUi { get; set; }
        public bool IsError => !Error.IsNullOrEmpty();
        public string Error { get; set; }

        public bool IsForStage(SdLogCmd.Enums.StageType stage)
        {
            // A null or empty action list answers false instead of throwing.
            if (LogActions == null || LogActions.Count == 0) return false;

            return LogActions.TrueForAny(p => p.IsForStage(stage));
        }

        public void InitUi()
        {
            // A null list leaves nothing to initialize. Each action sets up its own commands
            // inside its InitUi.
            if (LogActions == null) return;
            foreach (var logAction in LogActions)
                logAction.InitUi(ProductTitle);
        }

        bool GetIsRebootStageNeeded()
        {
            // Returns true at the first action that needs a reboot stage. Disabled actions already
            // report false on their own.
            if (LogActions == null) return false;
            foreach (var logAction in LogActions)
                if (logAction.IsRebootStageNeeded)
                    return true;
            return false;
        }
    }
}
