/*
 * Gathers a monitor name, agent name, connect status and last connection time in a cache object.
 * Create then copies all four into a new DlpEnforcePsAgentsOfflineGreaterThan30Days Realm object.
 * Create applies no age filter, so the cache object's values reach the object unchanged.
 */
using System;
using Realms;
using System.Xml.Serialization;

namespace Diag.Database.Models.Dlp
{
    public sealed class DlpEnforcePsAgentsOfflineGreaterThan30DaysCache : IRealmObjectCache
    {
        public string MonitorName { get; set; }
        public string AgentName { get; set; }
        public int ConnectStatus { get; set; }
        public DateTimeOffset LastConnectionTime { get; set; }

        /// <summary>
        /// Each call builds a fresh object, so calling it twice and adding both results stores two
        /// rows.
        /// </summary>
        public RealmObject Create()
        {
            return new DlpEnforcePsAgentsOfflineGreaterThan30Days
            {
                MonitorName = MonitorName,
                AgentName = AgentName,
                ConnectStatus = ConnectStatus,
                LastConnectionTime = LastConnectionTime,
            };
        }
    }

    [Realms.Preserve(AllMembers = true)]
    public sealed class DlpEnforcePsAgentsOfflineGreaterThan30Days : RealmObject
    {
        [Realms.Preserve]
        public string MonitorName { get; set; }

        [Realms.Preserve]
        public string AgentName {  get; set; }

        [Realms.Preserve]
        public int ConnectStatus { get; set; }

        [Realms.Preserve]
        public DateTimeOffset LastConnectionTime {  get; set; }
    }
}
