/*
 * Finding that checks whether DLP Enforce monitors USB Bluetooth adapters, using the count record
 * keyed Application.BtwuiExt.exe. No record gives no-data, a zero count gives a medium error, and
 * any other count passes. The result goes into a one-row status table and the finding title. The
 * product title, impact and recommendation text are set first, so they exist in every outcome.
 * Exceptions are logged, the finding is marked no-data and an error result is returned.
 */
using Status = Diag.Document.Status;
using Diag.Database.Models.Dlp;
using Diag.Database.Models.DalreLin;
using Diag.Document;
using Diag.Lib;
using Diag.Script;
using System;
using System.Collections.Generic;
using Diag.Database;

using static Diag.Document.Status;

namespace Diag.Reports.Dlp.Enforce.Findings
{
    public class UsbBluetooth : Finding
    {
        protected override string ExecutionTitle => $"Check if DLP Enforce is monitoring Usb Bluetooth";

        public override CmdResult Execute(ISdFile sdFile)
        {
            try
            {
                // Create findings text that can be used in any status case
                SetStaticText(sdFile);

                // Find
                using (var db = sdFile.DbFile.GetDbReader())
                {
                    // Find returns null when no record has this key, and that null drives the
                    // no-data branch below.
                    var bTdevice = db.Find<DlpEnforceCount>("Application.BtwuiExt.exe");

                    var dt = CreateFindingDt();

                    var checkSummary = string.Empty;
                    var checkDetail = string.Empty;
                    if (bTdevice == null)
                    {
                        // The title text differs from the table text only by its trailing period.
                        checkDetail = $"Unable to determine if USB Bluetooth is being monitored.";
                        checkSummary = $"Unable to determine if USB Bluetooth is being monitored";
                        Status = Status.ErrorNoData;
                    }
                    else if (bTdevice.Count == 0)
                    {
                        checkSummary = "The USB Bluetooth adapters are not being monitored";
                        checkDetail = checkSummary;
                        Status = Status.ErrorMedium;
                    }
                    else
                    {
                        checkSummary = "The USB Bluetooth adapters are being monitored";
                        checkDetail = checkSummary;
                        Status = Status.Ok;
                    }
                    // The status cell and the text always come from the same branch, so the table
                    // row matches the finding title.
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

        /// <summary>
        /// Two columns, matching the status and text pair added in Execute.
        /// </summary>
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
            var shortProductName = sdFile.DbFile.DbData.ProductName.GetProductTitle(ProductName.ProductShortName.DlpEnforce);
            ProductTitle = new Text(shortProductName);
            // Impact and Recommendation are fixed text and do not depend on the collected count.
            Impact = new Paragraph("As a DLP Admin, I need to monitor file transfers via Microsoft Windows Bluetooth and 3rd party Bluetooth adapters connected via USB.");
            Recommendation = new Paragraph("Monitor the USB Bluetooth adapters.");
        }
    }
}
