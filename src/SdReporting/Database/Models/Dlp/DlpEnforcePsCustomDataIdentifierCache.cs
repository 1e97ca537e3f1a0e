/*
 * Collects an integer identifier, a name and an integer Description, then Create copies all three
 * into a new, unmanaged DlpEnforcePsCustomDataIdentifier Realm object.
 */
using Realms;
using System.Xml.Serialization;

namespace Diag.Database.Models.Dlp
{
    public sealed class DlpEnforcePsCustomDataIdentifierCache : IRealmObjectCache
    {
        public int DataIdentifierId { get; set; }
        public string Name {  get; set; }
        public int Description {  get; set; }

        public RealmObject Create()
        {
            return new DlpEnforcePsCustomDataIdentifier
            {
                DataIdentifierId = DataIdentifierId,
                Name = Name,
                Description = Description,
            };
        }
    }
}
