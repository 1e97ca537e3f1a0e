/*
 * Keeps a name, description and properties text in a cache object. Create copies them by name into
 * a new, unmanaged DlpEnforcePsCustomAttributeProperties Realm object, so both classes must stay
 * in step.
 */
using Realms;
using System.Xml.Serialization;

namespace Diag.Database.Models.Dlp
{
    public sealed class DlpEnforcePsCustomAttributePropertiesCache : IRealmObjectCache
    {
        public string Name {  get; set; }
        public string Description { get; set; }
        public string Properties { get; set; }

        public RealmObject Create()
        {
            return new DlpEnforcePsCustomAttributeProperties
            {
                Name = Name,
                Description = Description,
                Properties = Properties,
            };
        }
    }

    [Realms.Preserve(AllMembers = true)]
    public sealed class DlpEnforcePsCustomAttributeProperties : RealmObject
    {
        [Realms.Preserve]
        public string Name { get; set; }

        [Realms.Preserve]
        public string Description { get; set; }

        [Realms.Preserve]
        public string Properties { get; set; }
    }
}
