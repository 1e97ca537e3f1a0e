namespace Seltabex.Database.Models.Win
{
    using PropertyChanged;
    using Realms;

    public sealed partial class WinFirewall1AuthorizedApp : RealmObject
    {
        /// <summary>
        /// Profile Id, XML attribute
        /// </summary>
        [DoNotNotify]
        public string Profile { get; set; }

        /// <summary>
        /// Name, XML attribute
        /// </summary>
        [DoNotNotify]
        public string Name { get; set; }
        /// <summary>
        /// This attribute sits above the doc comment rather than below it; it still applies to
        /// Path, so every property in this class is excluded from change notification.
        /// </summary>
        [DoNotNotify]
        /// <summary>
        /// Path, XML attribute
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// FileId, XML attribute
        /// </summary>
        [DoNotNotify]
        public string FileId { get; set; }

        /// <summary>
        /// IP version, XML attribute
        /// </summary>
        [DoNotNotify]
        public string IpVersion { get; set; }

        /// <summary>
        /// Scope, XML attribute
        /// </summary>
        [DoNotNotify]
        public string Scope { get; set; }

        /// <summary>
        /// Remote address, XML attribute
        /// </summary>
        [DoNotNotify]
        public string RemoteAddresses { get; set; }

        /// <summary>
        /// IsEnabled, XML attribute
        /// </summary>
        [DoNotNotify]
        public bool IsEnabled { get; set; }
    }
}
