using Diag.Database;
namespace Seltabex.Database.Models.Win
{
    using PropertyChanged;
    using Realms;
    using System;

    /// <summary>
    /// Holder for one firewall service; Create yields a WinFirewall1Service record.
    /// </summary>
    public sealed class WinFirewall1ServiceCache : IRealmObjectCache
    {
        /// <summary>
        /// Value that WinFirewall1OpenPort.ServiceId refers to; uniqueness is not checked here, so
        /// duplicates produce separate records.
        /// </summary>
        public long Id { get; set; }

        public string Name { get; set; }

        public string Profile { get; set; }

        public string IpVersion { get; set; }

        public string Scope { get; set; }

        public string RemoteAddresses { get; set; }

        /// <summary>
        /// Defaults to false when the source gives no value, which cannot be told apart from an
        /// explicit false.
        /// </summary>
        public bool IsEnabled { get; set; }

        public bool IsCustomized { get; set; }

        /// <summary>
        /// Free text such as "Remote"; no fixed set of values is enforced.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Copies every field one to one; adding a property to the record without adding it here
        /// leaves it at its default.
        /// </summary>
        public RealmObject Create()
        {
            return new WinFirewall1Service
            {
                Id = Id,
                Name = Name,
                Profile = Profile,
                IpVersion = IpVersion,
                Scope = Scope,
                RemoteAddresses = RemoteAddresses,
                IsEnabled = IsEnabled,
                IsCustomized = IsCustomized,
                Type = Type
            };
        }
    }

    public sealed partial class WinFirewall1Service : RealmObject
    {
        /// <summary>
        /// The service id
        /// </summary>
        [DoNotNotify]
        public long Id { get; set; }

        /// <summary>
        /// Service name
        /// </summary>
        [DoNotNotify]
        public string Name { get; set; }

        /// <summary>
        /// The profile
        /// </summary>
        /// <example>'Domain', 'Public' or 'Private'</example>
        [DoNotNotify]
        public string Profile { get; set; }

        /// <summary>
        /// The IP version
        /// </summary>
        /// <example>ipVersion="IPv4"</example>
        [DoNotNotify]
        public string IpVersion { get; set; }

        /// <summary>
        /// The scope
        /// </summary>
        /// <example>scope="LocalAdmin"</example>
        [DoNotNotify]
        public string Scope { get; set; }

        /// <summary>
        /// The remote addresses for the above id
        /// </summary>
        [DoNotNotify]
        public string RemoteAddresses { get; set; }

        /// <summary>
        /// Whether it wwas enabled
        /// </summary>
        /// <example>enabled="true"</example>
        [DoNotNotify]
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Whether it wwas customized
        /// </summary>
        /// <example>isCustomized="true"</example>
        [DoNotNotify]
        public bool IsCustomized { get; set; }

        /// <summary>
        /// The type
        /// </summary>
        /// <example>type="Remote"</example>
        [DoNotNotify]
        public string Type { get; set; }
    }
}
