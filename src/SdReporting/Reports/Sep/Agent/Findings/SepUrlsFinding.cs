/*
 * Checks whether the agent could reach the vendor server URLs, using stored URL check results. It
 * queries the Status, Url and Purpose of every check recorded for the SepAgent product. If any
 * row's status is not Ok, the failure title and ErrorMedium are chosen; otherwise the finding
 * reports success with status Ok. The rows are shown in descending status order, along with fixed
 * impact, recommendation and notes text. Cancellation returns a canceled result, and other
 * exceptions are logged, mark the finding as no data and return an error.
 */
using Seltabex.Database;
using Status = Diag.Document.Status;
using System;
using System.Data;
using System.Linq;
using Diag.Database;
using Diag.Database.Models.Network;
using Diag.Database.Models.DalreLin;
using Diag.Document;
using Diag.Lib;
using Diag.Script;

namespace Diag.Reports.Sep.Agent.Findings;

public class SepUrlsFinding : Document.Finding
{
    protected override string ExecutionTitle => "Check for access to Alvovio server URLs";
    private const string NoDataStr = "Unable to determine the state of the connections to the Alvovio Urls";

    public override CmdResult Execute(ISdFile sdFile)
    {
        try
        {
            using (var dbReader = sdFile.DbFile.GetDbReader())
            {
                // The product title is resolved from the product name stored in the database,
                // using this finding's ProductShortName.
                ProductTitle = new Text(sdFile.DbFile.DbData.ProductName.GetProductTitle(ProductShortName));

                var dataTable = CreateDataTable(dbReader);

                var dataTableView = dataTable.AsEnumerable();

                // isSuccess is true when at least one row has a status other than Ok, and that is
                // what selects the failure title and ErrorMedium below. An empty table gives
                // false.
                var isSuccess = dataTableView.Any(p => !((SdFact.Enums.Status) p.ItemArray[0] == SdFact.Enums.Status.Ok));

                // The boxed status values are compared as enum values, so higher statuses come
                // first. With no rows, CopyToDataTable throws, which lands in the general catch
                // and marks the finding as no data.
                var orderedDataTable =  dataTableView.OrderByDescending(p => p.ItemArray[0]).CopyToDataTable();

                var yesStr = "Unable to connect to Alvovio server Urls";
                var noStr = "Able to connect to Alvovio server Urls";

                var title = isSuccess ? yesStr : noStr;

                SetTitle(title);

                Impact = new Paragraph(
                    @"The Endpoint Protection Agent communicates with specific URLs that Alvovio owns to perform multiple functions, such as validating licenses, submitting samples of suspicious files, and using file reputation security features");

                Recommendation = new Paragraph(
                    @"You must allow the following URLs if you use one or more proxies in your environment to redirect the necessary traffic to the Alvovio servers. You add the URLs listed to your proxy or perimeter firewall. Use remote ports 80 and 443. The direction is outbound.");

                Notes = new Paragraph(
                    new Url("https://docs.vendor.example/endpoint-security/troubleshooting/urls-to-allow.html", 
                        "URLs that allow SEP and SES to connect to Alvovio servers"));

                // The status follows the same isSuccess test as the title, so the two always
                // agree.
                Status = isSuccess ? Status.ErrorMedium : Status.Ok;

                Tests = new Table(orderedDataTable) {HasGridLines = true};
            }

            return CmdResult.Ok();
        }
        catch (OperationCanceledException)
        {
            return CmdResult.Canceled();
        }
        catch (Exception e)
        {
            LogFile.Current.Write(e);
            SetNoData();
            return CmdResult.ErrorExceptionNotReported(e.Message, false);
        }
    }
    private static DataTable CreateDataTable(IDbReader dbReader)
    {
        var query = new DbRealmQuery(typeof(NetUrlCheck), new()
        {
            new DbColumn("Status"),
            new DbColumn("Url"),
            new DbColumn("Purpose"),
        })
        {
            // The filter string limits the query to checks recorded for the SepAgent product, and
            // IsFiltered turns that filter on.
            Where = "ProductShortNameStr == 'SepAgent'",
            IsFiltered = true,
        };

        // The table is named after this class, and its columns come back in the order Status, Url,
        // Purpose, which is why Execute reads the status from index 0.
        return query.CreateDataTable(dbReader, nameof(SepUrlsFinding));
    }
}
