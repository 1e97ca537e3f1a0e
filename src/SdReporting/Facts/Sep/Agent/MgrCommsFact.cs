/*
 * Builds the agent-to-manager communication fact from the collected database. OnExecute reads the
 * first SepAgentConfig row and picks a branch: cloud-managed, manager-managed, or neither. Each
 * managed branch sets impact and recommendation, then appends check entries to sdFact.SdFactChecks
 * through the Add helpers. It derives the overall status from those checks, so the helpers must
 * run before GetStatusOfSdFactChecks. The connection helpers build a table, pass only when at
 * least one row exists and every row is connected, and attach the table as JSON; the registry
 * helper adds an Information entry.
 */
using Seltabex.Database;
using System;
using System.Linq;
using Diag.Database;
using Diag.Database.Models.Sep;
using Diag.Database.Models.DalreLin;
using static Diag.SdOs;
using static Diag.Database.Models.DalreLin.SdFact.Enums;
using Diag.Database.Models.Network;
using Diag.Lib;
using Realms;

namespace Diag.Facts.Sep.Agent
{
    using Status = Diag.Database.Models.DalreLin.SdFact.Enums.Status;
    public class MgrCommsFact : FactCreator
    {
        public override string Id => "MgrCommsFact";

        protected override string NoDataTitle => "Unable to determine the " + ProductTitle + " communication's state";

        protected override FactStatus OnExecute(ISdFile sdFile, SdFactCache sdFact)
        {
            using (IDbReader dbReader = sdFile.DbFile.GetDbReader())
            {
                SepAgentConfig sepAgentConfig = dbReader.All<SepAgentConfig>().FirstOrDefault();
                // Cloud management is tested first, so a config flagged as both cloud- and
                // manager-managed takes the cloud branch. A missing config row (null) fails both
                // tests and falls to the last branch.
                if (sepAgentConfig?.IsCloudManaged == true)
                {
                    sdFact.Impact = "The " + ProductTitle + " requires a connection with a Cloud Manager.";
                    sdFact.Recommendation = "Correct the connection issue to have a functioning " + ProductTitle + ".";
                    AddCloudConnected(sdFact, dbReader);
                    AddGlobalUserOffine(sdFact, dbReader, sdFile.DbFile.PlatformId);
                    // The status is combined from the checks added just above. That includes the
                    // Information-level GlobalUserOffline entry, whose weight is decided inside
                    // GetStatusOfSdFactChecks.
                    sdFact.Status = sdFact.GetStatusOfSdFactChecks();
                    // The sentence depends only on whether the combined status is exactly Ok; any
                    // other status gives the not-communicating text.
                    sdFact.Fact = sdFact.Status == Status.Ok ? "The Cloud Agent is communicating with the Cloud Manager" : "The Cloud Agent is not communicating with the Cloud Manager";
                }
                else if (sepAgentConfig?.IsSepmManaged == true)
                {
                    sdFact.Impact = "The " + ProductTitle + " requires a connection with a Manager.";
                    sdFact.Recommendation = "Correct the connection issue to have a functioning " + ProductTitle + ".";
                    AddSepmDns(sdFact, dbReader);
                    AddSepmComs(sdFact, dbReader);
                    AddGlobalUserOffine(sdFact, dbReader, sdFile.DbFile.PlatformId);
                    sdFact.Status = sdFact.GetStatusOfSdFactChecks();
                    sdFact.Fact = sdFact.Status == Status.Ok ? "The Agent is communicating with the Manager" : "The Agent is not communicating with the Manager";
                }
                else
                {
                    // Neither cloud- nor manager-managed: no fact, status or checks are set on
                    // sdFact before returning, since this call is not given sdFact.
                    AddSelfManaged(dbReader);
                    return FactStatus.Ok();
                }
                return FactStatus.Ok();
            }
        }

        /// <summary>
        /// Records whether a GlobalUserOffline value exists under the default user's Internet
        /// Settings key. The row is found by id rather than by query: the full value path is hashed
        /// with the platform id through Sha256OsId. This id must therefore be built the same way as
        /// when the value was stored. Only presence is reported, never the value, and always at
        /// Information level.
        /// </summary>
        private void AddGlobalUserOffine(SdFactCache sdFact, IDbReader dbReader, PlatformId platformId)
        {
            string instalPath = @"HKEY_USERS\.DEFAULT\Software\Microsoft\Windows\CurrentVersion\Internet Settings";
            var key = instalPath + @"\GlobalUserOffline";            
            var id = key.Sha256OsId(platformId);
            var foundStr = dbReader.Find<Diag.Database.Models.Win.WinRegValue>(id) == null ? "was not found" : "was found";
            var item = new SdFactCheckCache
            {
                DataSource = key,
                Fact = $"The 'GlobalUserOffline' registry value {foundStr} in '{instalPath}'",
                Status = Status.Information
            };
            sdFact.SdFactChecks.Add(item);
        }

        private void AddCloudConnected(SdFactCache sdFact, IDbReader dbReader)
        {
            DbTable dbTable = new DbTable();
            dbTable.DbColumns.Add(new DbColumn("Type", typeof(string)));
            dbTable.DbColumns.Add(new DbColumn("Status", typeof(string)));
            dbTable.DbColumns.Add(new DbColumn("LastConnection", "Last Connection", typeof(string), true));
            dbTable.DbColumns.Add(new DbColumn("LastFailed", "Last Failed Connection", typeof(string), true));
            // Only servers recorded under this manager group are considered.
            var sdServers = dbReader.All<SdServer>().Filter("Group == 'SepAgent.Manager' ");
            int count = 0;
            // This flag starts true and only ever flips to false, so one failed server fails the
            // whole check; count covers the case of no servers.
            bool isConnected = true;
            foreach (var sdServer in sdServers)
            {
                count++;
                if (!sdServer.IsConnected)
                {
                    isConnected = false;
                }
                // The order must match the four columns added above: type, status text, last
                // connection, last failed connection.
                object[] values =
                {
                    sdServer.ServerType,
                    sdServer.IsConnected ? "Connected" : "Failed Connection",
                    sdServer.ConnectionOk,
                    sdServer.ConnectionFailed
                };
                dbTable.DbRows.Add(new DbRow(values));
            }
            // Zero servers counts as not connected, because isConnected stays true through an
            // empty loop. Example: two servers, one connected and one not, give count 2 but
            // isConnected false, so the check is Error.
            bool ok = count > 0 && isConnected;
            var fact = ok ? ProductTitle + " is connected to its Cloud Manager" : ProductTitle + " is not connected to its Cloud Manager";
            SdFactCheckCache item = new SdFactCheckCache(ok ? Status.Ok : Status.Error, fact)
            {
                DbTableJson = dbTable.ToJsonString()
            };
            sdFact.SdFactChecks.Add(item);
        }

        /// <summary>
        /// Uses the same pass-only-if-every-server-is-connected rule as AddCloudConnected over the
        /// same server group. The table shows DNS details and last attempt time instead of server
        /// type.
        /// </summary>
        private void AddSepmDns(SdFactCache sdFact, IDbReader dbReader)
        {
            DbTable dbTable = new DbTable();
            dbTable.DbColumns.Add(new DbColumn("Status", typeof(string)));
            dbTable.DbColumns.Add(new DbColumn("LastConnection", "Last Connection", typeof(string), true));
            dbTable.DbColumns.Add(new DbColumn("LastAttempted", "Last Attempted Connection", typeof(string), true));
            dbTable.DbColumns.Add(new DbColumn("IpAddress", "DNS IP Address", typeof(string), true));
            dbTable.DbColumns.Add(new DbColumn("DnsError", "DNS Error", typeof(string), true));
            dbTable.DbColumns.Add(new DbColumn("Hostname", "Hostname", typeof(string), true));
            var sdServers = dbReader.All<SdServer>().Filter("Group == 'SepAgent.Manager' ");
            int count = 0;
            bool isConnected = true;
            foreach (var sdServer in sdServers)
            {
                count++;
                if (!sdServer.IsConnected)
                {
                    isConnected = false;
                }
                // There are six values in the order of the six columns above; the last three share
                // a line but still map to IpAddress, DnsError and Hostname.
                object[] values =
                    {
                        sdServer.IsConnected ? "Connected" : "Failed Connection",
                        sdServer.ConnectionOk,
                        sdServer.ConnectionAttempted,
                        sdServer.IpAddress, sdServer.DnsError, sdServer.Hostname
                    };
                dbTable.DbRows.Add(new DbRow(values));
            }
            bool ok = count > 0 && isConnected;
            var fact = ok ? ProductTitle + " is connected to its Manager" : ProductTitle + " is not connected to its Manager";
            SdFactCheckCache item = new SdFactCheckCache(ok ? Status.Ok : Status.Error, fact)
            {
                DbTableJson = dbTable.ToJsonString()
            };
            sdFact.SdFactChecks.Add(item);
        }

        /// <summary>
        /// Judges communication from recorded URL checks instead of server rows. A URL check passes
        /// only when its StatusStr equals the text of Status.Ok under ordinal comparison, so any
        /// other text, even one differing only in case, fails the check.
        /// </summary>
        private void AddSepmComs(SdFactCache sdFact, IDbReader dbReader)
        {
            DbTable dbTable = new DbTable();
            dbTable.DbColumns.Add(new DbColumn("Status", typeof(string)));
            dbTable.DbColumns.Add(new DbColumn("Url", "Url", typeof(string), true));
            var netUrlChecks = dbReader.All<NetUrlCheck>().Filter("Group == 'SepAgent.Managers' ");
            int count = 0;
            bool isConnected = true;
            foreach (var urlCheck in netUrlChecks)
            {
                count++;
                if (urlCheck.StatusStr != Status.Ok.ToString())
                {
                    isConnected = false;
                }
                object[] values = { urlCheck.StatusStr, urlCheck.Url };
                dbTable.DbRows.Add(new DbRow(values));
            }
            // As with the server checks, having no URL checks at all yields Error.
            bool ok = count > 0 && isConnected;
            var fact = ok ? ProductTitle + " communicated with its Manager" : ProductTitle + " did not communicate with its Manager";
            SdFactCheckCache item = new SdFactCheckCache(ok ? Status.Ok : Status.Error, fact)
            {
                DbTableJson = dbTable.ToJsonString()
            };
            sdFact.SdFactChecks.Add(item);
        }

        private void AddSelfManaged(IDbReader dbReader)
        {
        }
    }
}
