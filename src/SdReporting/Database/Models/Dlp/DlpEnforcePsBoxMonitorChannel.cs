/*
 * Carries a monitor's name, host, channels and installed modules as four strings. Create copies
 * them into a new, unmanaged DlpEnforcePsBoxMonitorChannel Realm object.
 */
using Realms;
using System.Xml.Serialization;

namespace Diag.Database.Models.Dlp
{
    public sealed class DlpEnforcePsBoxMonitorChannelCache : IRealmObjectCache
    {
        public string MonitorName {  get; set; }
        public string Host {  get; set; }
        /// <summary>
        /// Channels and InstalledModules are single strings, so a list of channels or modules is
        /// kept as one text value. Create copies that value as is and does not split or parse it.
        /// </summary>
        public string Channels {  get; set; }
        public string InstalledModules {  get; set; }

        public RealmObject Create()
        {
            return new DlpEnforcePsBoxMonitorChannel
            {
                MonitorName = MonitorName,
                Host = Host,
                Channels = Channels,
                InstalledModules = InstalledModules,
            };
        }
    }

    [Realms.Preserve(AllMembers = true)]
    public sealed class DlpEnforcePsBoxMonitorChannel : RealmObject
    {
        [Realms.Preserve]
        public string MonitorName {  get; set; }

        [Realms.Preserve]
        public string Host { get; set; }

        [Realms.Preserve]
        public string Channels { get; set; }

        [Realms.Preserve]
        public string InstalledModules {  get; set; }

    }
}
