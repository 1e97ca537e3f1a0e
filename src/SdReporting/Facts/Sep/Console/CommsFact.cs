/*
 * Reports whether the client communication port could be reached, using the NetUrlCheck rows
 * stored under one fixed group. Each row becomes a table row of status, host, port and response,
 * with host and port parsed from its URL. The fact drops to ErrorWarning when any row has that
 * status, and to ErrorNoData when the group has no rows.
 */
using Seltabex.Database;
using System.Collections.Generic;
using Diag.Database;
using Diag.Database.Models.Network;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Realms;
using Enums = Diag.Database.Models.DalreLin.SdFact.Enums;

namespace Diag.Facts.Sep.Console
{
    /// <summary>
    /// The SEP Client to Console communications fact.
    /// </summary>
    public class CommsFact : FactCreator
    {/// <summary>
     /// Gets or sets the Id.
     /// </summary>
     /// <value>The Id.</value>
        public override string Id => "CommsFact";

        /// <summary>
        /// The group.
        /// </summary>
        public const string Group = "SepConsole.secars";

        /// <summary>
        /// Also used as the sentence when no rows match the group.
        /// </summary>
        protected override string NoDataTitle => $"Unable to determine the {ProductTitle} communication's state";

        protected override FactStatus OnExecute(ISdFile sdFile, SdFactCache sdFact)
        {
            // Tells the report to render the table JSON set below rather than a list of checks.
            sdFact.DisplayTypeStr = Enums.DisplayType.Table.ToString();
            var dbTable = new DbTable(new List<DbColumn>
            {
                new DbColumn("Status", typeof(string)),
                new DbColumn("Address", typeof(string)),
                new DbColumn("Port", typeof(string)),
                new DbColumn("Response", typeof(string))
            });
            // Starts at Ok, and only an ErrorWarning row can lower it; rows with any other error
            // status still appear in the table but leave the status unchanged.
            sdFact.Status = Enums.Status.Ok;
            using (var dbReader = sdFile.DbFile.GetDbReader())
            {
                // The filter is built by concatenation from the constant Group, so it reads Group
                // == 'SepConsole.secars'.
                foreach (var netUrlCheck in dbReader.All<NetUrlCheck>().Filter("Group == '" + Group + "'"))
                {
                    if (netUrlCheck.Status == Enums.Status.ErrorWarning)
                    {
                        if (sdFact.Status != Enums.Status.ErrorWarning)
                            sdFact.Status = Enums.Status.ErrorWarning;
                    }
                    // Splits the stored URL so the table shows host and port separately; a URL
                    // with no explicit port shows the scheme default, such as 443 for https.
                    var uri = new System.Uri(netUrlCheck.Url);
                    var dbRow = new DbRow(netUrlCheck.Status.AsText(), uri.Host, uri.Port, netUrlCheck.Response);
                    dbTable.DbRows.Add(dbRow);
                }
            }
            sdFact.SetDbTableJson(dbTable);
            // An empty table overrides the status set above, so a group with no rows reports
            // ErrorNoData rather than Ok.
            if (dbTable.DbRows.Count == 0)
            {
                sdFact.Status = Enums.Status.ErrorNoData;
                sdFact.Fact = NoDataTitle;
            }
            else
            {
                sdFact.Fact = sdFact.Status == Enums.Status.ErrorWarning ? "Unable to connect to the Client Communication port" : "Able to connect to the Client Communication port";
            }
            return FactStatus.Ok();
        }
    }
}
