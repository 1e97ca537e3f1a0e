/*
 * Holds a file owner and an incident count. Create copies both into a new
 * DlpEnforcePsTop10DiscoverPolicyViolatorsKnFileOwn30Days object and returns it as a RealmObject.
 */
using Realms;

namespace Diag.Database.Models.Dlp
{
    public sealed class DlpEnforcePsTop10DiscoverPolicyViolatorsKnFileOwn30DaysCache : IRealmObjectCache
    {
        public string FileOwner { get; set; }
        public int NumIncident { get; set; }

        public RealmObject Create()
        {
            return new DlpEnforcePsTop10DiscoverPolicyViolatorsKnFileOwn30Days()
            {
                FileOwner = FileOwner,
                NumIncident = NumIncident
            };
        }
    }
}
