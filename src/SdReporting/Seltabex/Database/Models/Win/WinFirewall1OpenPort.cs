using Diag.Database;
namespace Seltabex.Database.Models.Win
{
    using PropertyChanged;
    using Realms;

    /// <summary>
    /// Plain holder filled while reading the firewall setup; Create turns it into a
    /// WinFirewall1OpenPort record. Keep its properties in step with that record, since a field
    /// added to one but not the other is silently dropped.
    /// </summary>
    public sealed class WinFirewall1OpenPortCache : IRealmObjectCache
    {
        public string Profile { get; set; }

        /// <summary>
        /// Links the port to a WinFirewall1Service by matching that record's Id; nothing here
        /// enforces that such a service exists.
        /// </summary>
        public long ServiceId { get; set; }

        public string Name { get; set; }

        public string IpVersion { get; set; }

        public string Scope { get; set; }

        public string RemoteAddresses { get; set; }

        public string Protocol { get; set; }

        /// <summary>
        /// Stored as int, so a port outside 0 to 65535 is not rejected here.
        /// </summary>
        public int Port { get; set; }

        public bool IsEnabled { get; set; }

        public bool IsBuiltIn { get; set; }

        /// <summary>
        /// Builds a new record each call and copies every value once; later edits to this holder do
        /// not reach a record already created.
        /// </summary>
        public RealmObject Create()
        {
            return new WinFirewall1OpenPort
            {
                Profile = Profile,
                ServiceId = ServiceId,
                Name = Name,
                IpVersion = IpVersion,
                Scope = Scope,
                RemoteAddresses = RemoteAddresses,
                Protocol = Protocol,
                Port = Port,
                IsEnabled = IsEnabled,
                IsBuiltIn = IsBuiltIn
            };
        }
    }

    public sealed partial class WinFirewall1OpenPort : RealmObject
    {
        /// <summary>
        /// Profile Id, XML attribute
        /// </summary>
        /// <example>'Domain', 'Public' or 'Private'</example>
        [DoNotNotify]
        public string Profile { get; set; }

        /// <summary>
        /// The service id
        /// </summary>
        [DoNotNotify]
        public long ServiceId { get; set; }

        /// <summary>
        /// The name
        /// </summary>
        [DoNotNotify]
        public string Name { get; set; }

        /// <summary>
        /// The IP version
        /// </summary>
        [DoNotNotify]
        public string IpVersion { get; set; }

        /// <summary>
        /// The scope
        /// </summary>
        [DoNotNotify]
        public string Scope { get; set; }

        /// <summary>
        /// The remote addresses
        /// </summary>
        [DoNotNotify]
        public string RemoteAddresses { get; set; }

        /// <summary>
        /// The Protocol
        /// </summary>
        [DoNotNotify]
        public string Protocol { get; set; }

        /// <summary>
        /// The Port
        /// </summary>
        [DoNotNotify]
        public int Port { get; set; }

        /// <summary>
        /// Is Enabled
        /// </summary>
        [DoNotNotify]
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Is Built in
        /// </summary>
        [DoNotNotify]
        public bool IsBuiltIn { get; set; }
    }
}
