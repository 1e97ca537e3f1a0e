/*
 * Pairs a status group name with one of its status names. The cache class holds both strings, and
 * Create copies them into a new Realm record.
 */
using Realms;

namespace Diag.Database.Models.Dlp
{
    public sealed class DlpEnforcePsStatusGroupDefinedCache : IRealmObjectCache
    {
        public string StatusGroupName { get; set; }
        public string StatusName { get; set; }

        /// <summary>
        /// Both strings are copied as they are, so a null stays null in the record.
        /// </summary>
        public RealmObject Create()
        {
            return new DlpEnforcePsStatusGroupDefined
            {
                StatusGroupName = this.StatusGroupName,
                StatusName = this.StatusName,
            };
        }
    }
    public sealed class DlpEnforcePsStatusGroupDefined : RealmObject
    {
        public string StatusGroupName { get; set; }
        public string StatusName { get; set; }
    }
}
