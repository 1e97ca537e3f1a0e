/*
 * Lists the URL reachability results stored for one configurable group and flags the fact when any
 * of them failed. Group must be set before execution, because it is the only filter applied to the
 * NetUrlCheck rows. The rows become a status, URL and purpose table, and the fact status becomes
 * ErrorWarning if any row carries that status.
 */
using Seltabex.Database;
using System.Linq;
using Diag.Database;
using Diag.Database.Models.Network;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Realms;
using Enums = Diag.Database.Models.DalreLin.SdFact.Enums;

namespace Diag.Facts.Sep
{
    /// <summary>
    /// The Syvenor endpoint urls fact creator.
    /// </summary>
    public class SepUrls : FactCreator
    {/// <summary>
     /// Gets or sets the Id.
     /// </summary>
     /// <value>The Id.</value>
        public override string Id => "SepUrls";

        protected override string NoDataTitle => "Unable to determine the state of the connections to the Alvovio Urls";

        /// <summary>
        /// The Url group.
        /// </summary>
        public string Group { get; set; }

        protected override FactStatus OnExecute(ISdFile sdFile, SdFactCache sdFact)
        {
            sdFact.Impact = "The " + ProductTitle + " communicates with specific URLs that Alvovio owns to perform multiple functions, such as validating licenses, submitting samples of suspicious files, and using file reputation security features";
            sdFact.Recommendation = "You must allow the following URLs if you use one or more proxies in your environment to redirect the necessary traffic to the Alvovio servers. You add the URLs listed to your proxy or perimeter firewall. Use remote ports 80 and 443. The direction is outbound.";

            // The table JSON set below is what the report renders.
            sdFact.DisplayTypeStr = Enums.DisplayType.Table.ToString();
            using (var dbReader = sdFile.DbFile.GetDbReader())
            {
                var dbTable = new DbTable();
                dbTable.DbColumns.Add(new DbColumn("Status", typeof(string)));
                dbTable.DbColumns.Add(new DbColumn("Url", typeof(string)));
                dbTable.DbColumns.Add(new DbColumn("Purpose", typeof(string)));

                // Sorts by the numeric status, highest first, so the rows with higher status
                // values head the table.
                var netUrlChecks = dbReader.All<NetUrlCheck>().Filter("Group == $0", Group).OrderByDescending(p => p.StatusI);
                // Starts at Ok; only ErrorWarning rows lower it, and with no matching rows it
                // stays Ok with an empty table.
                sdFact.Status = Enums.Status.Ok;
                foreach (var netUrlCheck in netUrlChecks)
                {
                    if (netUrlCheck.Status == Enums.Status.ErrorWarning)
                    {
                        if (sdFact.Status != Enums.Status.ErrorWarning)
                            sdFact.Status = Enums.Status.ErrorWarning;
                    }
                    var dbRow = new DbRow(netUrlCheck.Status.AsText(), netUrlCheck.Url, netUrlCheck.Purpose);
                    dbTable.DbRows.Add(dbRow);
                }

                sdFact.SetDbTableJson(dbTable);
                // Chooses between two sentences only, so every status except ErrorWarning reads as
                // able to connect.
                sdFact.Fact = sdFact.Status == Enums.Status.ErrorWarning ? "Unable to connect to Alvovio server Urls" : "Able to connect to Alvovio server Urls";
            }
            return FactStatus.Ok();
        }
    }
}
