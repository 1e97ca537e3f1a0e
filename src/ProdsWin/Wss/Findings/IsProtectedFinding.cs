/*
 * Builds the report finding that states whether WSS is protecting the machine. Execute loads the
 * WSS status saved in the archive; with none it sets the no-data title and stops. Otherwise it
 * adds a DNS-resolution row and a protected row to a report table, orders the rows by status, and
 * uses the combined status that comes back to choose the title. All text comes from
 * IsProtectedFindingStr, built from the component title mapped for the product.
 */
using System;
using System.Data;
using Diag.Database;
using Diag.Database.Models.Network;
using Diag.Collect.Script;
using Diag.Document;
using Diag.Lib;
using Diag.Script;
using Diag.Wss;
using Diag.Reports.Wss;

namespace Diag.Collect.Products.Win.Wss.Findings
{
    public class IsProtectedFinding : Finding
    {
        protected override string ExecutionTitle => "Check if Wss is protecting the system";

        /// <summary>
        /// Returns Ok even when there is no data; cancellation becomes a Canceled result, and other
        /// exceptions are logged, sent as telemetry and returned as reported errors.
        /// </summary>
        public override CmdResult Execute(ISdFile sdFile)
        {
            try
            {
                ProductShortName = MapIdsWss.GetFindingShortName(sdFile.DbFile.DbData.SdMaps);
                IsProtectedFindingStr findingStrs = IsProtectedFindingStr.Create(MapIdsWss.GetFindingComponentTitle(sdFile.DbFile.DbData.SdMaps, sdFile.DbFile.DbData.ProductName));
                // The product title and impact are set before the status load, so they are present
                // on the no-data path too.
                SetStaticText(findingStrs);

                WssStatus wssStatus = WssStatus.Load(sdFile.ArchiveReader, Json.SystemTextJsonVersion);
                // A missing status ends the finding with NoData, and DNS is then not checked.
                if(wssStatus == null)
                {
                    return NoData(findingStrs);
                }

                ReportDataTable reportDt = new ReportDataTable("WssIsProtectedFinding");
                DnsResolved(reportDt, sdFile.DbFile);
                Protected(reportDt, wssStatus);

                Status status;
                DataTable dt = reportDt.OrderByStatus(out status);

                Tests = new Table(dt) { HasGridLines = true };
                // Status has to be set before SetReportTitle, which switches on it.
                Status = status;
                SetReportTitle(findingStrs);

                return CmdResult.Ok();
            }
            catch (System.OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (System.Exception e)
            {
                LogFile.Current.Write(e);
                e.SendTelemetry(new ObjectName().ToString(), string.Empty);
                return CmdResult.ErrorExceptionReported(e.Message);
            }
        }

        private void SetStaticText(IsProtectedFindingStr findingStrs)
        {
            ProductTitle = new Text(findingStrs.ProductTitle);
            Impact = new Paragraph(findingStrs.Impact);
        }

        private CmdResult NoData(IsProtectedFindingStr findingStrs)
        {
            Status = Status.NoData;
            SetTitle(findingStrs.TitleNoData);
            return CmdResult.Ok();
        }

        private void DnsResolved(ReportDataTable reportDt, IDbFile dbFile)
        {
            using (IDbReader dbReader = dbFile.GetDbReader())
            {
                // Reads the addresses recorded in the collected database for the fixed host; an
                // empty result gives a NoData row, not an Error row.
                var ips = NetDnsIpAddress.GetAddresses("pod.threatpulse.com", dbReader);

                if(ips.Count == 0)
                {
                    reportDt.AddRow(Status.NoData, "DNS returned no addresses for 'pod.threatpulse.com' ");
                }
                else
                {
                    // Several addresses are shown as one comma-separated list in the row text.
                    string ipStr = ips.ToDelimitedList(",");
                    reportDt.AddRow(Status.Ok, $"DNS resolved 'pod.threatpulse.com' to {ipStr}");
                }
            }
        }

        private void Protected(ReportDataTable reportDt, WssStatus wssStatus)
        {
            // An unprotected system is the only case that adds an Error row.
            if(wssStatus.IsProtected)
            {
                reportDt.AddRow(Status.Ok, "This system is protected");
            }
            else
            {
                reportDt.AddRow(Status.Error, "This system is not protected");
            }
        }

        private void SetReportTitle(IsProtectedFindingStr findingStrs)
        {
            string title = string.Empty;
            switch (Status)
            {
                case Status.Ok:
                    title = findingStrs.TitleOk;
                    break;
                case Status.Error:
                    title = findingStrs.TitleError;
                    break;
                // Any status other than Ok or Error, NoData included, uses the no-data title.
                default:
                    title = findingStrs.TitleNoData;
                    break;
            }

            SetTitle(title);
        }
    }
}
