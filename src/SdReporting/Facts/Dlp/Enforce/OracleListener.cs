/*
 * Checks whether a database listener is running on the collected host by looking up a fixed list
 * of Windows service names in the recorded service table. OnExecute sets the impact and
 * recommendation text first, so they are present whichever way the check goes. It then asks
 * IsOracleListenerRunning for the first matching service in the Running state. It reports Ok with
 * a check entry naming that service, or Error without one.
 */
using System.Collections.Generic;
using System.Linq;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Database.Models.Win;
using static Diag.Database.Models.DalreLin.SdFact.Enums;
using Realms;

namespace Diag.Facts.Dlp.Enforce
{
    using Status = Diag.Database.Models.DalreLin.SdFact.Enums.Status;
    /// <summary>
    /// Reports the listener as running when any listed Oracle listener service is running in the
    /// collected Windows services.
    /// </summary>
    public class OracleListener : FactCreator
    {
        /// <summary>
        /// Names are searched in list order, so when several of these services are running, the
        /// first one listed is the one reported.
        /// </summary>
        private static List<string> _oracleWindowsListeners = new List<string>
        {
            "OracleOraDB19Home1TNSListener",
            "OracleOraDB12Home1TNSListener",
            "OracleOraDb11g_home2TNSListener",
        };

        public override ProductName.ProductShortName ProductShortName { get; set; } = ProductName.ProductShortName.DlpEnforce;

        protected override string NoDataTitle => "Unable to determine the Oracle Listener status.";

        public override string Id => "OracleListener";

        protected override FactStatus OnExecute(ISdFile sdFile, SdFactCache sdFact)
        {
            sdFact.Impact = "The error 'Unable to establish the connection with the database. ORA-12541: TNS: No Listener.' can be caused by the Oracle listener not running. This is common when attempting to run the URT from the Enforce server fails each time attempted.";
            sdFact.Recommendation = "Resolve the Oracle listener not running.";

            using (var dbReader = sdFile.DbFile.GetDbReader())
            {
                if (IsOracleListenerRunning(dbReader, out string oracleListener))
                {
                    sdFact.Fact = "The Oracle listener is running";
                    sdFact.SdFactChecks.Add(new SdFactCheckCache(Status.Ok, $"The Oracle listener is: {oracleListener}"));
                    sdFact.Status = Status.Ok;
                }
                else
                {
                    sdFact.Fact = "The Oracle listener is not running";
                    // No check entry is added on this path, so an Error result carries only the
                    // fact text, impact and recommendation.
                    sdFact.Status = Status.Error;
                }
            }

            return FactStatus.Ok();
        }

        private bool IsOracleListenerRunning(IDbReader dbReader, out string oracleListener)
        {
            foreach (string windowsListener in _oracleWindowsListeners)
            {
                // This runs a query on the service name, one query per listed name. FirstOrDefault
                // yields null when no row matches, and the null-conditional below then treats that
                // name as not running.
                var service = dbReader.All<WinService>().Filter("ServiceName == '" + windowsListener + "'").FirstOrDefault();
                // A listener counts only when its recorded state is Running.
                if (service?.Status == ServiceStatus.Running.ToString())
                {
                    oracleListener = service.ServiceName;
                    return true;
                }
            }

            // The out parameter must be assigned on every path, so it is set to null when no
            // listed name matched a running service.
            oracleListener = null;
            return false;
        }
    }
}
