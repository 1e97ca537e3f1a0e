/*
 * Lists sessions on the local server through NetSessionEnum at info level 502. Each session is
 * copied into a NetSessionCache and enqueued with the message. A null enumeration result counts as
 * success with nothing written.
 */
using Diag.Database;
using Diag.Database.Models.Network;
using Diag.Lib;
using Diag.Script;
using System;
using Vanara.PInvoke;

namespace Diag.Collect.Win.Api
{
    public class NetSessions : DbWriteCmd
    {
        public override string NameSpace => new ObjectName().Namespace;

        protected override string InitialTitle => "Collecting Network Sessions";

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                // Level 502 selects the SESSION_INFO_502 layout, whose sesi502_* fields are read
                // below.
                var sessions = NetApi32.NetSessionEnum<NetApi32.SESSION_INFO_502>(level: 502);
                if (sessions == null) return CmdResult.Ok();

                foreach (var session in sessions)
                {
                    // The unsigned counters and times are cast to int. UserFlags is kept as the
                    // text form of the flag value.
                    var netSessionCache = new NetSessionCache()
                    {
                        Computer = session.sesi502_cname,
                        User = session.sesi502_username,
                        Opens = (int)session.sesi502_num_opens,
                        ActiveSecs = (int)session.sesi502_time,
                        IdleSecs = (int)session.sesi502_idle_time,
                        ClientType = session.sesi502_cltype_name,
                        Transport = session.sesi502_transport,
                        UserFlags = session.sesi502_user_flags.ToString()
                    };

                    Enqueue(netSessionCache, message);
                }

                return CmdResult.Ok();
            }
            catch(OperationCanceledException)
            {
                // Cancellation raised during enumeration or Enqueue ends the command as Canceled;
                // sessions already enqueued stay queued.
                return CmdResult.Canceled();
            }
            catch (Exception ex)
            {
                ex.LogDatabase(this);
                return CmdResult.ErrorExceptionReported(ex.Message);
            }
        }

    }
}
