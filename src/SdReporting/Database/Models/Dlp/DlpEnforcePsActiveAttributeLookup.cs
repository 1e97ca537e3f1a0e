/*
 * Pairs a plain cache class with the Realm object it builds. The cache's four properties are set
 * first, then Create copies each value by name into a new DlpEnforcePsActiveAttributeLookup. That
 * object is unmanaged until it is added to a realm, so Create can run outside a write transaction,
 * and each call yields a separate object.
 */
using Realms;
using System.Xml.Serialization;

namespace Diag.Database.Models.Dlp
{
    public sealed class DlpEnforcePsActiveAttributeLookupCache : IRealmObjectCache
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Properties { get; set; }

        public RealmObject Create()
        {
            return new DlpEnforcePsActiveAttributeLookup
            {
                Id = Id,
                Name = Name,
                Description = Description,
                Properties = Properties

            };
        }
    }

    [Realms.Preserve(AllMembers = true)]
    public sealed class DlpEnforcePsActiveAttributeLookup : RealmObject
    {
        [Realms.Preserve]
        public int Id { get; set; }

        [Realms.Preserve]
        public string Name {  get; set; }

        [Realms.Preserve]
        public string Description { get; set; }

        [Realms.Preserve]
        public string Properties { get; set; }
    }
}
