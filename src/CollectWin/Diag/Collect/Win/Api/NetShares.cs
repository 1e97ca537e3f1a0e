/*
 * Lists the local server's shares through NetShareEnum at info level 2. Each share is copied into
 * a NetShareCache and enqueued with the message. A null result returns Ok with nothing written,
 * and any other exception is logged and reported as an error.
 */
using Diag.Database;
using Diag.Database.Models.Network;
using Diag.Lib;
using Diag.Script;
using System;
using Vanara.PInvoke;

namespace Diag.Collect.Win.Api
{
    public class NetShares : DbWriteCmd
    {
        public override string NameSpace => new ObjectName().Namespace;

        protected override string InitialTitle => "Collecting Network Shares";

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                // Level 2 selects SHARE_INFO_2, which carries the share path, use counts and
                // permissions read below.
                var shares = NetApi32.NetShareEnum<NetApi32.SHARE_INFO_2>(level: 2);
                if (shares == null) return CmdResult.Ok();

                foreach (var share in shares)
                {
                    var netShareCache = new NetShareCache()
                    {
                        Name = share.shi2_netname,
                        Type = share.shi2_type.ToString(),
                        Remark = share.shi2_remark,
                        MaxConnections = (int)share.shi2_max_uses,
                        Connections = (int)share.shi2_current_uses,
                        Path = share.shi2_path,
                        Permissions = share.shi2_permissions.ToString()
                    };

                    Enqueue(netShareCache, message);
                }

                return CmdResult.Ok();
            }
            catch(OperationCanceledException)
            {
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
