using Status = Diag.Document.Status;
using Diag.Database.Models.DalreLin;
using Diag.Document;
using Diag.Lib;
using Diag.Script;
using System;
using System.Collections.Generic;
using static Diag.Document.Status;

namespace Diag.Reports.Dlp.Enforce.Findings
{
    /// <summary>
    /// Reports whether the Enforce server holds corrupted incidents, read from a single collected
    /// variable.
    /// </summary>
    public class DlpEnforceIsBadIncidents : Finding
    {
        public const string NoIncidents = "NoIncidents";
        public const string Incidents = "Incidents";
        public const string BadIncidents = "BadIncidents";
        protected override string NoDataTitle => $"Unable to determine {ProductTitle}'s connection status";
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
                    // Expected values are NoIncidents, Incidents or BadIncidents; any other value,
                    // including null, leaves the summary empty and reports no data.
                    var isBadValue = SdVar.Get<string>(db, "DlpEnforce.IsBadIncidents");

                    var dt = CreateFindingDt();

                    string checkSummary = string.Empty;
                    switch(isBadValue)
                    {
                        case NoIncidents:
                            checkSummary = "No incidents found on Enforce Server";
                            // Having incidents is not a problem by itself; only the BadIncidents
                            // value raises an error.
                            Status = Status.Ok;
                            break;
                        case Incidents:
                            checkSummary = "No corrupted incidents found on the Enforce Server";
                            Status = Status.Ok;
                            break;
                        case BadIncidents:
                            checkSummary = "Corrupted incidents found on the Enforce Server";
                            Status = Status.ErrorHigh;
                            break;
                        default:
                            Status = Status.ErrorNoData;
                            break;
                    }
                    dt.AddRow(new DocStatus(Status), new Text(checkSummary));

                    // Title for check that ran successfully (not no-data)
                    var title = string.Empty;
                    // Status equals ErrorNoData here when the collected value matched no expected
                    // value.
                    if (Status == Status.ErrorNoData)
                    {
                        title = NoDataTitle;
                    }
                    else
                    {
                        title = checkSummary;
                    }

                    // Set check outputs
                    SetTitle(title);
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
            var shortProductName = sdFile.DbFile.DbData.ProductName.GetProductTitle(ProductName.ProductShortName.DlpEnforce);
            ProductTitle = new Text(shortProductName);
        }
    }
}
