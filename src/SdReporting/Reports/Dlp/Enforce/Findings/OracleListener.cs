using Status = Diag.Document.Status;
using Diag.Database;
using Diag.Database.Models.Win;
using Diag.Document;
using Diag.Lib;
using Diag.Script;
using Realms;
using System;
using System.Collections.Generic;
using System.Linq;
using static Diag.Document.Status;

namespace Diag.Reports.Dlp.Enforce.Findings
{
    /// <summary>
    /// Reports whether one of the known Oracle TNS listener services is running among the collected
    /// Windows services.
    /// </summary>
    public class OracleListener : Finding
    {
        /// <summary>
        /// Only these service names are recognised; another Oracle home or version reads as not
        /// running.
        /// </summary>
        public static List<string> OracleWindowsListeners = new List<string>()
        {
            "OracleOraDB19Home1TNSListener",
            "OracleOraDB12Home1TNSListener",
            "OracleOraDb11g_home2TNSListener"
        };
        protected override string NoDataTitle => $"Unable to determine {ProductTitle}'s bad incidents status";
        protected override string ExecutionTitle => $"Check if DLP Enforce has bad incidents";

        public override CmdResult Execute(ISdFile sdFile)
        {
            try
            {
                // Create findings text that can be used in any status case
                SetStaticText(sdFile);

                // Find
                using (var db = sdFile.DbFile.GetDbReader())
                {
                    var isRunning = IsOracleListenerRunning(db, sdFile, out var oracleListener);

                    var dt = CreateFindingDt();

                    var checkSummary = string.Empty;
                    var checkDetail = string.Empty;
                    // The check counts the service as running only when its recorded state is
                    // Running.
                    if (isRunning)
                    {
                        checkDetail = "The Oracle listener is running";
                        checkSummary = $"The Oracle listener is: {oracleListener}";
                        Status = Status.Ok;
                    }
                    else
                    {
                        checkSummary = "The Oracle Listener is not running";
                        checkDetail = checkSummary;
                        Status = Status.ErrorHigh;
                    }
                    dt.AddRow(new DocStatus(Status), new Text(checkSummary));

                    // Set check outputs
                    SetTitle(checkDetail);
                    Tests = dt;
                }

                return CmdResult.Ok();
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
                SetNoData();
                return CmdResult.ErrorExceptionNotReported(ex.Message);
            }
        }

        private bool IsOracleListenerRunning(IDbReader dbReader, ISdFile sdFile, out string oracleListener)
        {
            // Names are tried in list order and the first one found running is reported.
            foreach (var listener in OracleWindowsListeners)
            {
                var service = dbReader.All<WinService>()
                    .Filter($"ServiceName == '{listener}'")
                    .FirstOrDefault();
                if (service?.Status == ServiceStatus.Running.ToString())
                {
                    oracleListener = service.ServiceName;
                    return true;
                }
            }

            oracleListener = null;
            return false;
        }

        private Table CreateFindingDt()
        {
            return new Table(new List<TableColumn>()
            {
                new TableColumn("Status", false),
                new TableColumn("Information", false)
            });
        }

        // Set static elements.  These may get overwritten if there is data in the DB
        private void SetStaticText(ISdFile sdFile)
        {
            // Create findings text that can be used in any status case
            var shortProductName =
                sdFile.DbFile.DbData.ProductName.GetProductTitle(ProductName.ProductShortName.DlpEnforce);
            ProductTitle = new Text(shortProductName);
            Impact = new Paragraph("The error 'Unable to establish the connection with the database. ORA-12541: TNS: No Listener.'" +
                " can be caused by the Oracle listener not running." +
                " This is common when attempting to run the URT from the Enforce server fails each time attempted.");
            Recommendation = new Paragraph("Resolve the Oracle listener not running.");
        }
    }
}
