/*
 * Records the management server the agent reports to. Cloud-managed agents get one server record
 * from each SepCloudServer in _servers. For SEPM-managed agents, SetForManaged reads the
 * communication status, derives connection times and connectivity, and resolves the server by DNS.
 * It then builds a URL from the resolved address and runs a text-match URL check before enqueuing
 * the record. The cloud check runs first, so an agent flagged as both cloud-managed and
 * SEPM-managed follows only the cloud path.
 */
using System;
using System.Collections.Generic;
using Diag.Collect.Cmds;
using Diag.Collect.Products.Win.Sep.Agent.Collect.Servers;
using Diag.Database;
using Diag.Database.Models.Network;
using Diag.Database.Models.Sep;
using Diag.Database.Models.DalreLin;
using Diag.Database.Models.Win;
using Diag.Lib;
using Diag.Script;

namespace Diag.Collect.Products.Win.Sep.Agent.Collect
{
    public class SepAgentServers : DbWriteCmd
    {
        public override string NameSpace => new ObjectName().Namespace;
        protected override string InitialTitle => "Collecting SEP Server Information";

        /// <summary>
        /// Each server type is tried separately in SetForCloudManaged. A failure is logged and the
        /// remaining types are still enqueued.
        /// </summary>
        private List<SepCloudServer> _servers = new List<SepCloudServer>()
        {
            new SepR3Server(),
            new SepSpocServer(),
        };

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                var epAgent = EpAgentConfig.Current.SepAgentConfig;
                if (epAgent == null)
                    return CmdResult.Error("SepAgentConfig is not present");

                if (epAgent.IsCloudManaged)
                    return SetForCloudManaged(userData, message);

                if (epAgent.IsSepmManaged)
                    return SetForManaged(userData, message);

                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                // Cancellation returns Canceled without writing a log entry.
                return CmdResult.Canceled();
            }
            catch (Exception exc)
            {
                exc.LogDatabase(this, new ObjectName(), SdCmdLog.Enums.LogType.Exception, null);
                return CmdResult.ErrorExceptionReported(exc.Message);
            }
        }

        private CmdResult SetForCloudManaged(UserData userData, Message message)
        {
            foreach (var server in _servers)
            {
                try
                {
                    var sdServer = server.CreateSdServer(userData, message);
                    Enqueue(sdServer);
                }
                catch (Exception exc)
                {
                    exc.LogDatabase(this, new ObjectName(), SdCmdLog.Enums.LogType.Exception, null);
                }
            }

            return CmdResult.Ok();
        }

        private CmdResult SetForManaged(UserData userData, Message message)
        {
            SdServerCache sdServer = new SdServerCache()
            {
                Group = "SepAgent.Manager",
                ProductShortNameStr = ProductName.ProductShortName.SepAgent.ToString(),
                ServerType = "SEPM",
            };

            var clientServer = new ClientServer(userData.DbConfig.PlatformId.IsWin64());
            // Set is called before CommunicationStatus is read by the parser.
            clientServer.Set();
            var commParser = new CommunicationStatusParser(clientServer.CommunicationStatus);
            sdServer.ConnectionOk = commParser.ConvertEpochStr(commParser.LastConnectEpoch);
            sdServer.ConnectionAttempted = commParser.ConvertEpochStr(commParser.LastAttemptEpoch);
            // Example: a last success at 1000 and a last attempt at 1000 gives true, while a later
            // attempt at 1200 gives false, meaning the latest attempt did not succeed.
            sdServer.IsConnected = sdServer.ConnectionOk >= sdServer.ConnectionAttempted;

            // Must run before SetManagedUrl, which builds the URI from the IpAddress set here.
            SetManagedServer(sdServer, commParser);
            var url = SetManagedUrl(sdServer, commParser);
            if (url == null)
            {
                // The server record is still enqueued with whatever DNS and connection data it has
                // before the error is returned.
                Enqueue(sdServer);
                return CmdResult.Error("Unable to create uri", true);
            }

            var productsToTest = new List<ProductName.ProductShortName>() { ProductName.ProductShortName.SepAgent };
            // The check requests the secars hello endpoint and passes when the response contains
            // the given text. Certificate errors are ignored for this request.
            UrlChecker manager = new UrlChecker("Manager", productsToTest,
                url.OriginalString+"/secars/secars.dll?hello,secars", "SEPM",
                NetUrlCheck.Enums.CheckByType.byText, "<body><h1>OK.</h1>")
            {
                IgnoreCertificate = true
            };
            manager.Test(ProductName.ProductShortName.SepAgent);
            // Group is set after Test and before CreateNetUrlCheck. The resulting check is queued
            // on DbConfig, not on this command's queue.
            manager.Group = "SepAgent.Managers";
            userData.DbConfig.Enqueue(manager.CreateNetUrlCheck());
            Enqueue(sdServer);
            return CmdResult.Ok();
        }

        private Uri SetManagedUrl(SdServerCache sdServer, CommunicationStatusParser parser)
        {
            try
            {
                // Example: "443" gives https on port 443, "8014" gives http on port 8014, and
                // "abc" gives http with port 0, which the next line replaces with 443.
                var scheme = parser.LastAttemptPort == "443" ? "https" : "http";
                var port = GetManagedPort(parser.LastAttemptPort);
                var builder = new UriBuilder(scheme, sdServer.IpAddress, port > 0 ? port : 443);
                return builder.Uri;
            }
            catch (Exception exc)
            {
                // Any failure while building the URI is written to the console and null is
                // returned, which SetForManaged reports as an error.
                System.Console.WriteLine(exc);
            }

            return null;
        }

        private int GetManagedPort(string portStr)
        {
            if (int.TryParse(portStr, out int result))
                return result;

            return 0;
        }

        private void SetManagedServer(SdServerCache sdServer, CommunicationStatusParser parser)
        {
            try
            {
                var entry = System.Net.Dns.GetHostEntry(parser.LastConnectServer);
                // The first resolved address is used. If resolution returns no addresses, the raw
                // server string is stored instead.
                sdServer.IpAddress = entry.AddressList.Length == 0 ? parser.LastConnectServer :  entry.AddressList[0].ToString();
                sdServer.Hostname = entry.HostName;
                sdServer.IsDnsValid = true;
            }
            catch (Exception exc)
            {
                // On a DNS failure IpAddress and Hostname keep their earlier values, IsDnsValid is
                // not set, and the message is kept in DnsError.
                sdServer.DnsError = exc.Message;
                LogFile.Current.Write(exc);
            }
        }
    }
}
