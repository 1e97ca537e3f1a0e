/*
 * Holds one firewall authorized-application entry, covering profile, name, path, file id, IP
 * version, scope, remote addresses and enabled flag, as plain properties. Create copies all eight
 * values into a new WinFirewall1AuthorizedApp realm object.
 */
using Seltabex.Database.Models.Win;
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.Win
{
    public sealed class WinFirewall1AuthorizedAppCache : IRealmObjectCache
    {
        public string Profile { get; set; }
        public string Name { get; set; }
        public string Path { get; set; }
        public string FileId { get; set; }
        public string IpVersion { get; set; }
        public string Scope { get; set; }
        public string RemoteAddresses { get; set; }
        public bool IsEnabled { get; set; }
        /// <summary>
        /// Each call returns a fresh instance that is not yet stored in any realm.
        /// </summary>
        public RealmObject Create() => new WinFirewall1AuthorizedApp()
        {
            Profile = Profile,
            Name = Name,
            Path = Path,
            FileId = FileId,
            IpVersion = IpVersion,
            Scope = Scope,
            RemoteAddresses = RemoteAddresses,
            IsEnabled = IsEnabled
        };
    }
}
