/*
 * Runs a hop-by-hop route measurement to the VIP address reported by a cloud status check and
 * stores one record per hop. Detection runs if it has not run yet, and is retried once with a
 * 20000 ms timeout if its response is invalid. A missing response or status still ends with an Ok
 * result carrying a message, so only exceptions produce an error result.
 */
using System;
using Diag.Database;
using Diag.Database.Models.Network;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Diag.Script;
using Diag.Collect.Win.Api;
using Diag.CmdLineCommands;
using static Diag.Database.Models.DalreLin.SdCmdLog.Enums;

using Diag.Wss;


namespace Diag.Collect.Products.Win.Wss.Cmds
{
    public class MtrToVip : DbWriteCmd
    {
        public const string WssConfigGroup = "Wss.LicConfigFiles";

        public override string NameSpace => new ObjectName().Namespace;
        protected override string InitialTitle => "Collecting WSS Mtr for VIP";

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                if (!WssCloudDetect.Current.HasRun)
                {
                    WssCloudDetect.Current.IsDetected(userData);
                }
                if (!WssCloudDetect.Current.IsResponseValid)
                {
                    WssCloudDetect.Current.TimeOut = 20000;
                    WssCloudDetect.Current.IsDetected(userData);
                }
                if (!WssCloudDetect.Current.IsResponseValid)
                {
                    return CmdResult.Ok("Did not receive a ThreatPulse response");
                }

                WssStatus ws = WssCloudDetect.Current.AsWssStatus;
                if (ws == null)
                {
                    return CmdResult.Ok($"Did not receive a WssCloudStatus: {WssCloudDetect.Current.Response}");
                }

               // Ping blocks until all the hop callbacks finish. Save then queues one row per hop,
               // ordered by TTL and tagged with the VIP.
               new Mtr(ws.VIP)
                    .Ping()
                    .Save(this, ws.VIP);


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
