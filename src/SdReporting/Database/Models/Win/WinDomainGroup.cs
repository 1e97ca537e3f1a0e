/*
 * Holds one domain group entry in two forms: a plain cache object that code can fill freely, and
 * the Realm-stored WinDomainGroup it becomes. Create copies all seven values one by one, so both
 * classes must keep matching property names and types. A property added to only one of them ends
 * up at its default in the stored object.
 */
using System;
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.Win
{
    public sealed class WinDomainGroupCache : IRealmObjectCache
    {
        #region Props
        public string Type { get; set; }
        public string Server { get; set; }
        public string Name { get; set; }
        public string Comment { get; set; }
        public int GroupId { get; set; }
        public string Attribute { get; set; }
        public int AttributeI { get; set; }
        #endregion

        /// <summary>
        ///     Creates a realm object from the current data.
        /// </summary>
        public RealmObject Create( )
        {
            // Each call builds a new standalone object that no realm manages yet, and the caller
            // must still add it to a realm to store it.
            return new WinDomainGroup
            {
                Type = Type,
                Server = Server,
                Name = Name,
                Comment = Comment,
                GroupId = GroupId,
                Attribute = Attribute,
                AttributeI = AttributeI,
            };
        }
    }

    [Preserve( AllMembers = true )]
    public sealed class WinDomainGroup : RealmObject
    {
        #region Props
        [DoNotNotify, Preserve]
        public string Type { get; set; }

        [DoNotNotify, Preserve]
        public string Server { get; set; }

        [DoNotNotify, Preserve]
        public string Name { get; set; }

        [DoNotNotify, Preserve]
        public string Comment { get; set; }

        [DoNotNotify, Preserve]
        public int GroupId { get; set; }

        [DoNotNotify, Preserve]
        public string Attribute { get; set; }

        [DoNotNotify, Preserve]
        public int AttributeI { get; set; }
        #endregion
    }
}
