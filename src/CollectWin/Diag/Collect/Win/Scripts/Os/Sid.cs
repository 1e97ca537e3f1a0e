/*
 * Queues each distinct account SID at most once into the database queue as a WinSidCache row. The
 * de-duplication set is static, so it is shared by every caller in the process.
 */
using System;
using System.Collections.Concurrent;
using Diag.Database;
using Diag.Database.Models.Win;

namespace Diag.Collect.Win.Scripts.Os
{
    public class Sid
    {
        public static void Enqueue(IDbQueue dbQueue, Vanara.Security.AccessControl.SystemSecurity.SystemAccountInfo systemAccountInfo)
        {
            try
            {
                // Accounts with no SID value are skipped.
                if (systemAccountInfo == null || systemAccountInfo.Sid?.Value == null)
                    return;

                if (_sids.ContainsKey(systemAccountInfo.Sid.Value))
                    return;

                // ContainsKey is only a quick check; TryAdd decides any race, so two threads with
                // the same SID queue a single row.
                if (!_sids.TryAdd(systemAccountInfo.Sid.Value, true))
                    return;

                var sid = new WinSidCache
                {
                    Sid = systemAccountInfo.Sid.Value,
                    Domain = systemAccountInfo.Domain,
                    Name = systemAccountInfo.Name,
                    SidTypeStr = systemAccountInfo.SidType.ToString()
                };

                dbQueue.Enqueue(sid);
            }
            catch (Exception e)
            {
                // Failures are only logged and never reach the caller.
                LogFile.Current.Write(e);
            }
        }

        static ConcurrentDictionary<string, bool> _sids = new ConcurrentDictionary<string, bool>();
    }
}
