using Diag.Database;
namespace Seltabex.Database.Models.Win
{
    // @formatter:off
    #region using

    using PropertyChanged;
    using Realms;

    #endregion
    // @formatter:on

    public sealed class WinFirewall1ProfileCache : IRealmObjectCache
    {
        /// <summary>
        /// Same value set as Profile on ports and services, for example 'Domain', 'Public' or
        /// 'Private', so records can be grouped by profile.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Kept as raw text, not parsed into individual flags.
        /// </summary>
        public string Flags { get; set; }

        public string RemoteAdminIpVersion { get; set; }

        public string RemoteAdminScope { get; set; }

        /// <summary>
        /// The name lacks the final s; it must match the property on WinFirewall1Profile for the
        /// copy in Create to compile.
        /// </summary>
        public string RemoteAdminAddresse { get; set; }

        /// <summary>
        /// Copies all five values into a new WinFirewall1Profile; a null string stays null in the
        /// record.
        /// </summary>
        public RealmObject Create()
        {
            return new WinFirewall1Profile
            {
                Type = Type,
                Flags = Flags,
                RemoteAdminIpVersion = RemoteAdminIpVersion,
                RemoteAdminScope = RemoteAdminScope,
                RemoteAdminAddresse = RemoteAdminAddresse
            };
        }
    }

    public sealed partial class WinFirewall1Profile : RealmObject
    {
        /// <summary>
        /// Profile type, XML attribute
        /// </summary>
        /// <example>'Domain', 'Public' or 'Private'</example>
        [DoNotNotify]
        public string Type { get; set; }

        /// <summary>
        /// Flags
        /// </summary>
        [DoNotNotify]
        public string Flags { get; set; }

        /// <summary>
        /// IP version of remote admin
        /// </summary>
        [DoNotNotify]
        public string RemoteAdminIpVersion { get; set; }

        /// <summary>
        /// Scope of remote admin
        /// </summary>
        [DoNotNotify]
        public string RemoteAdminScope { get; set; }

        /// <summary>
        /// Addresses of remote admin
        /// </summary>
        [DoNotNotify]
        public string RemoteAdminAddresse { get; set; }
    }
}
