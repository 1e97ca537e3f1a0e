/*
 * Plain holder for a server type's SvType and Description. Create copies both into a new
 * WinServerType that is not yet stored, and adding it to a realm is left to the caller.
 */
using Realms;
using PropertyChanged;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Serializers;

namespace Diag.Database.Models.Win
{
    public sealed class WinServerTypeCache : IRealmObjectCache
    {
        public string SvType { get; set; }

        public string Description { get; set; }

        public Realms.RealmObject Create()
        {
            return new WinServerType()
            {
                SvType = SvType,
                Description = Description
            };
        }
    }
}
