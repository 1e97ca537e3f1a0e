/*
 * Defines a Realm record tying a named right and its description to a user and that user's SID,
 * plus a plain holder class with the same four properties. The holder's Create copies those values
 * into a new record, so values can be gathered first and turned into a Realm object later.
 */
using Realms;

namespace Diag.Database.Models.Win
{
    public sealed class WinLsaRightUser : RealmObject
    {
        /// <summary>
        /// Name, User and Sid are indexed so Realm queries filtering on any of them can use an
        /// index.
        /// </summary>
        [Indexed]
        public string Name { get; set; }
        public string Description { get; set; }
        [Indexed]
        public string User { get; set; }
        [Indexed]
        public string Sid { get; set; }
    }
    public sealed class WinLsaRightUserCache : IRealmObjectCache
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string User { get; set; }
        public string Sid { get; set; }
        /// <summary>
        /// Copies all four properties into a new WinLsaRightUser that is not yet added to any
        /// Realm.
        /// </summary>
        public RealmObject Create()
            => new WinLsaRightUser()
            {
                Name = this.Name,
                Description = this.Description,
                User = this.User,
                Sid = this.Sid
            };
    }
}
