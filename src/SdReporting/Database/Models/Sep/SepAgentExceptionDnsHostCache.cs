/*
 * Holds a threat name and a parent cache outside a Realm; Create turns them into a
 * SepAgentExceptionDnsHost, building the parent through its own Create or leaving it null.
 */
using Realms;

namespace Diag.Database.Models.Sep
{
    public sealed class SepAgentExceptionDnsHostCache : IRealmObjectCache
    {
        public SepAgentExceptionCache SepAgentException { get; set; }

        public string ThreatName { get; set; }

        public RealmObject Create()
        {
            return new SepAgentExceptionDnsHost
            {
                SepAgentException = SepAgentException?.Create() as SepAgentException,
                ThreatName = ThreatName
            };
        }
    }
}
