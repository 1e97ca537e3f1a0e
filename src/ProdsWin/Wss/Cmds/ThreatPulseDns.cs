/*
 * Resolves a fixed pod host name and queues the database records built for each returned address.
 * A resolution failure is logged and ends the command with an error result, while cancellation
 * ends it as canceled.
 */
using System;
using System.Net;
using Diag.Database;
using Diag.Database.Models.Network;
using Diag.Lib;
using Diag.Script;

namespace Diag.Collect.Products.Win.Wss.Cmds
{
    public class ThreatPulseDns : DbWriteCmd
    {
        public override string NameSpace => new ObjectName().Namespace;

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                foreach (var add in Dns.GetHostAddresses("pod.threatpulse.com"))
                {
                    // Create can yield several records for one address, and each one is queued.
                    foreach(var dns in NetDnsIpAddressCache.Create("pod.threatpulse.com", "pod.threatpulse.com", add))
                    {
                        Enqueue(dns);
                    }
                }
                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (Exception ex)
            {
                ex.LogDatabase(this, new ObjectName());
                return CmdResult.ErrorExceptionReported(ex.Message);
            }

        }
    }
}
