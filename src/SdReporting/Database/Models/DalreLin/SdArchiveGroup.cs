/*
 * Links an archive Id to a group name in Realm. Both fields are indexed and neither is a primary
 * key, so one archive can have many groups and duplicate pairs are not blocked.
 * SdArchiveGroupCache holds the same pair outside Realm, and Create turns it into a new row.
 */
using Diag.Lib;
using PropertyChanged;
using Realms;
namespace Diag.Database.Models.DalreLin
{
    public sealed class SdArchiveGroupCache : IRealmObjectCache
    {
        public string SdArchiveId { get; set; }
        public string GroupName { get; set; }
        public RealmObject Create() =>
            new SdArchiveGroup { SdArchiveId = SdArchiveId, GroupName = GroupName };

    }

    [Preserve(AllMembers = true, Conditional = false)]
    public sealed class SdArchiveGroup : RealmObject
    {
        [Indexed]
        [DoNotNotify]
        [Preserve]
        public string SdArchiveId { get; set; }

        [Indexed]
        [DoNotNotify]
        [Preserve]
        public string GroupName { get; set; }

    }

}
