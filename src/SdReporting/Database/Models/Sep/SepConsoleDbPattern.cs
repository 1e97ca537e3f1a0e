/*
 * Persisted realm record keyed by PatternIdx. PatternType and Version are indexed to speed up
 * queries on them, and notification weaving is turned off for all three.
 */
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.Sep
{
    [Preserve(AllMembers = true)]
    public sealed class SepConsoleDbPattern : RealmObject
    {
        [PrimaryKey]
        [DoNotNotify]
        public string PatternIdx { get; set; }

        [Indexed]
        [DoNotNotify]
        public string PatternType { get; set; }

        [Indexed]
        [DoNotNotify]
        public string Version { get; set; }
    }
}
