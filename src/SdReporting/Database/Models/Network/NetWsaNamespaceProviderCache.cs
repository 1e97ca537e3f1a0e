/*
 * An IRealmObjectCache holder for NetWsaNamespaceProvider data, with plain properties. Create
 * copies the six values into a new NetWsaNamespaceProvider, which stays unmanaged until it is
 * added to a Realm.
 */
using Realms;

namespace Diag.Database.Models.Network
{
    public sealed class NetWsaNamespaceProviderCache : IRealmObjectCache
    {
        public string Description { get; set; }

        public bool IsActive { get; set; }

        public string ProviderId { get; set; }

        public string Namespace { get; set; }

        public string NamespaceStr { get; set; }

        public int Version { get; set; }

        /// <summary>
        /// A property added to the model needs a matching line here, or Create leaves it at its
        /// default.
        /// </summary>
        public RealmObject Create()
        {
            return new NetWsaNamespaceProvider
            {
                Description = Description,
                IsActive = IsActive,
                ProviderId = ProviderId,
                Namespace = Namespace,
                NamespaceStr = NamespaceStr,
                Version = Version
            };
        }
    }
}
