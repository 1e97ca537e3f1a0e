/*
 * Turns a report data table named after this class into a finding. The rows are ordered by status,
 * and the overall status becomes the finding's Status and picks its title. The rows are then shown
 * as a gridded test table. If anything fails, the error is logged, the finding is marked as having
 * no data and an error result is returned.
 */
using Status = Diag.Document.Status;
using System;
using System.Collections.Generic;
using Diag.Database;
using Diag.Document;
using Diag.Lib;
using Diag.Script;
using Realms;
using Text = Diag.Document.Text;

namespace Diag.Reports.Msft.Os.Findings.InternetConnection;

public class InternetConnectionFinding: Document.Finding
{
    protected override string NoDataTitle => "Unable to determine the network configuration";
    
    protected override string ExecutionTitle => "Check network configuration";

    public override CmdResult Execute(ISdFile sdFile)
    {
        try
        {
            // The reader has no variable, but it stays open for the whole block and is disposed
            // before the result is returned.
            using (sdFile.DbFile.GetDbReader())
            {
                var reportDataTable = new ReportDataTable(nameof(InternetConnectionFinding));

                // OrderByStatus returns the ordered rows and also gives back the overall status
                // through the out parameter.
                var dataTable = reportDataTable.OrderByStatus(out var status);
                Status = status;

                var title = string.Empty;
                // Only Ok and ErrorNoData have their own titles, so every other status value,
                // whatever its severity, gets the "not set correctly" title.
                switch (status)
                {
                    case Status.Ok:
                        title = "The system date and time is set correctly";
                        break;
                    case Status.ErrorNoData:
                        title = NoDataTitle;
                        break;
                    default:
                        title = "The system clock is not set correctly";
                        break;
                }

                SetTitle(title);

                Tests = new Table(dataTable) {HasGridLines = true};
            }

            return CmdResult.Ok();
        }
        catch (Exception e)
        {
            LogFile.Current.Write(e);
            // SetNoData runs before the error result is returned, so the finding shows its no-data
            // state instead of a half-filled one.
            SetNoData();
            return CmdResult.ErrorExceptionNotReported(e.Message, false);
        }
    }

    List<IpSubnet> localIpv6Ranges = new List<IpSubnet>();
}
