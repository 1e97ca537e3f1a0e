/*
 * Persists one replication record as a Realm object; all seven values are held as strings, with
 * change notifications suppressed.
 */
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.Sep
{
    [Preserve(AllMembers = true)]
    public sealed class SepmReplication : RealmObject
    {
        [DoNotNotify]
        public string Site { get; set; }

        [DoNotNotify]
        public string PartnerSiteName { get; set; }

        /// <summary>
        /// Enable and the time fields are strings, so any check or sort on them works on text, not
        /// on booleans or dates.
        /// </summary>
        [DoNotNotify]
        public string Enable { get; set; }

        [DoNotNotify]
        public string LastGetDataTime { get; set; }

        [DoNotNotify]
        public string LastReplicationTime { get; set; }

        [DoNotNotify]
        public string LastWorkServer { get; set; }

        [DoNotNotify]
        public string LastFailedReplicationTime { get; set; }
    }
}
