/*
 * Reports whether the DLP agent process named edpa is running and has any network connections, as
 * one fact whose status is Error or Ok. OnExecute finds the first edpa process and its
 * connections. AddData then chooses the fact text and status and, when the process is connected,
 * adds one row holding a table of those connections built by CreateConnections.
 */
using Realms;
using Seltabex.Database;
namespace Diag.Facts.Dlp.Agent
{
    using System.Collections.Generic;
    using System.Linq;

    using Database;
    using Database.Models.Network;
    using Database.Models.DalreLin;
    using static Database.Models.DalreLin.SdFact;
    using Database.Models.Win;

    using Lib;

    public class DlpAgentConnection : FactCreator
    {
        public override ProductName.ProductShortName ProductShortName { get; set; } = ProductName.ProductShortName.DlpAgent;


        protected override string NoDataTitle
        {
            get { return "Unable to determine the connection status with a DLP Enforce server."; }
        }

        public override string Id
        {
            get { return "Connection"; }
        }

        protected override FactStatus OnExecute(ISdFile sdFile, SdFactCache sdFact)
        {
            sdFact.Impact = "The " + ProductTitle + " requires a connection with a DLP Enforce server.";
            sdFact.Recommendation = "Correct the connection issue to have a functioning " + ProductTitle + ".";

            using (var dbReader = sdFile.DbFile.GetDbReader())
            {
                var edpaProcess = dbReader.All<WinProcess>().Filter("ProcessName == 'edpa'").FirstOrDefault();

                // Connections are queried only when the process exists; otherwise null is passed
                // and AddData reports "not running".
                var edpaConnections = edpaProcess == null ? null : dbReader.All<NetConnection>().Filter($"ProcessId == {edpaProcess.ProcessId}").ToList();

                var status = AddData(sdFact, edpaProcess, edpaConnections);

                sdFact.Status = status;
            }

            return FactStatus.Ok();
        }

        /// <summary>
        /// Tests in order: no process gives "not running" and no connections gives "not connected",
        /// both with Error; otherwise the result is Ok. Any connection owned by the process counts,
        /// whatever its state or remote address.
        /// </summary>
        private Enums.Status AddData(SdFactCache sdFact, WinProcess edpaProcess, List<NetConnection> edpaConnections)
        {
            if (edpaProcess == null)
            {
                sdFact.Fact = "The " + ProductTitle + " is not running.";
                return Enums.Status.Error;
            }

            if(edpaConnections== null || edpaConnections.Count== 0)
            {
                sdFact.Fact = "The " + ProductTitle + " is not connected to the DLP Enforce server.";
                return Enums.Status.Error;
            }

            sdFact.Fact = "The " + ProductTitle + " is connected to the DLP Enforce server.";
            var dbTable = CreateConnections(edpaConnections);

            // The single row reuses the fact text and carries the connection table serialized to
            // JSON.
            var factCheck = new SdFactCheckCache(Enums.Status.Ok, sdFact.Fact)
            {
                Status = Enums.Status.Ok,
                DbTableJson = dbTable.ToJsonString()
            };

            sdFact.SdFactChecks.Add(factCheck);

            return Enums.Status.Ok;
        }

        private DbTable CreateConnections(List<NetConnection> edpaConnections)
        {
            var dbTable = new DbTable();
            dbTable.DbColumns.Add(new DbColumn("Protocol", typeof(string)));
            dbTable.DbColumns.Add(new DbColumn("State", typeof(string)));
            dbTable.DbColumns.Add(new DbColumn("Local", "Local Address : Port", typeof(string),true));
            dbTable.DbColumns.Add(new DbColumn("Remote", "Remote Address : Port", typeof(string),true));

            foreach (var edpaConnection in edpaConnections)
            {
                var dbRow = new DbRow(
                    edpaConnection.Protocol,
                    edpaConnection.State,
                    $"{edpaConnection.LocalAddress}:{edpaConnection.LocalPort}",
                    $"{edpaConnection.RemoteAddress}:{edpaConnection.RemotePort}");

                dbTable.DbRows.Add(dbRow);
            }

            return dbTable;
        }
    }
}
