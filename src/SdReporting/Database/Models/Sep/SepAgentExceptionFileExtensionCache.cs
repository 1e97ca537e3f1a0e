/*
 * Works like the DNS host cache: Create builds a SepAgentExceptionFileExtension from a threat name
 * and a parent SepAgentException made by the parent cache's own Create, or a null parent when no
 * cache is set.
 */
using Realms;

namespace Diag.Database.Models.Sep
{
    public sealed class SepAgentExceptionFileExtensionCache : IRealmObjectCache
    {
        public SepAgentExceptionCache SepAgentException { get; set; }

        public string ThreatName { get; set; }

        public RealmObject Create()
        {
            return new SepAgentExceptionFileExtension
            {
                SepAgentException = SepAgentException?.Create() as SepAgentException,
                ThreatName = ThreatName
            };
        }
    }
}
