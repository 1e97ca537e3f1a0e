/*
 * Decides whether WSS is protecting the system and reports the result as a finding with a table of
 * checks. Execute builds the product-specific strings first and loads the WSS status from the
 * archive; when that status is missing, it stops with a no-data result. Otherwise it adds a DNS
 * row and a protection row to a report table. The status derived from those rows sets both the
 * finding's Status and its title. IsProtectedFindingStr holds the text templates, filled once with
 * the component title.
 */
using Status = Diag.Document.Status;
using System;
using Diag.Database;
using Diag.Database.Models.Network;
using Diag.Document;
using Diag.Lib;
using Diag.Script;

namespace Diag.Reports.Wss.Findings
{
    public class IsProtectedFinding : Finding
    {
        protected override string ExecutionTitle => "Check if Wss is protecting the system";

        public override CmdResult Execute(ISdFile sdFile)
        {
            try
            {
                ProductShortName = MapIdsWss.GetFindingShortName(sdFile.DbFile.DbData.SdMaps);
                // Static text is set before the status load, so a no-data result still shows the
                // product title and impact paragraph.
                var findingStrs = IsProtectedFindingStr.Create(MapIdsWss.GetFindingComponentTitle(sdFile.DbFile.DbData.SdMaps, sdFile.DbFile.DbData.ProductName));
                SetStaticText(findingStrs);

                Diag.Wss.WssStatus wssStatus = Diag.Wss.WssStatus.Load(sdFile.ArchiveReader, sdFile.Version);
                // A null status means the status could not be loaded; NoData returns Ok with
                // Status ErrorNoData, so no test table is attached.
                if (wssStatus is null) return NoData(findingStrs);

                ReportDataTable reportDt = new ReportDataTable("WssIsProtectedFinding");
                DnsResolved(reportDt, sdFile.DbFile);
                Protected(reportDt, wssStatus);

                // OrderByStatus returns the rows ordered by status and, through the out parameter,
                // the status that becomes the finding's Status.
                var dt = reportDt.OrderByStatus(out var status);
                Tests = new Table(dt)
                {
                    HasGridLines = true
                };
                // Status must be set before SetReportTitle, which picks the title from it.
                Status = status;
                SetReportTitle(findingStrs);

                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
                return CmdResult.ErrorExceptionNotReported(ex.Message);
            }
        }

        private void SetStaticText(IsProtectedFindingStr findingStrs)
        {
            ProductTitle = new Text(findingStrs.ProductTitle);
            Impact = new Paragraph(findingStrs.Impact);
        }

        private CmdResult NoData(IsProtectedFindingStr findingStrs)
        {
            Status = Status.ErrorNoData;
            SetTitle(findingStrs.TitleNoData);
            return CmdResult.Ok();
        }

        private void DnsResolved(ReportDataTable reportDt, IDbFile dbFile)
        {
            using var dbReader = dbFile.GetDbReader();
            // The host is resolved against the DNS records stored in the database, not by a live
            // lookup.
            var ips = NetDnsIpAddress.GetAddresses("pod.threatpulse.com", dbReader);
            if (ips.Count == 0)
            {
                reportDt.AddRow(Status.ErrorNoData, $"DNS returned no addresses for 'pod.threatpulse.com' ");
                return;
            }

            string ipst = ips.ToDelimitedList(",");
            reportDt.AddRow(Status.Ok, $"DNS resolved 'pod.threatpulse.com' to {ipst}");
        }

        private void Protected(ReportDataTable reportDt, Diag.Wss.WssStatus wssStatus)
        {
            // Only the IsProtected flag decides this row: Ok when it is true and ErrorMedium when
            // it is false.
            if (wssStatus.IsProtected)
            {
                reportDt.AddRow(Status.Ok, "This system is protected");
                return;
            }

            reportDt.AddRow(Status.ErrorMedium, "This system is not protected");
        }

        private void SetReportTitle(IsProtectedFindingStr findingStrs)
        {
            string title = string.Empty;

            // Only Ok and ErrorMedium have their own titles; every other status, including
            // ErrorNoData from the DNS row, falls back to the no-data title.
            switch (Status)
            {
                case Status.Ok: title = findingStrs.TitleOk; break;
                case Status.ErrorMedium: title = findingStrs.TitleError; break;
                default: title = findingStrs.TitleNoData; break;
            }
            SetTitle(title);
        }
    }

    /// <summary>
    /// Holds the finding's display strings. Create fills each template with the product title, so a
    /// title of "X" gives "X is providing protection".
    /// </summary>
    internal class IsProtectedFindingStr
    {
        public string ProductTitle { get; set; }
        public string TitleOk { get; set; }
        public string TitleError { get; set; }
        public string TitleNoData { get; set; }
        public string Impact { get; set; }

        const string TitleOkStr = "{0} is providing protection";
        const string TitleErrorStr = "{0} is not providing protection";
        const string TitleNoDataStr = "Unable to determine if {0} is providing protection";
        const string ImpactStr = "{0} protects the enterprise from cyber threats, controls and protects corporate use of cloud applications and the web, prevents data leaks, and ensures compliance with all company information and web/cloud access policies.";

        internal static IsProtectedFindingStr Create(string productTitle)
        {
            return new IsProtectedFindingStr
            {
                ProductTitle = productTitle,
                TitleOk = string.Format(TitleOkStr, productTitle), 
                TitleError = string.Format(TitleErrorStr, productTitle), 
                TitleNoData = string.Format(TitleNoDataStr, productTitle),
                Impact = string.Format(ImpactStr, productTitle),
            };
        }
    }
}
