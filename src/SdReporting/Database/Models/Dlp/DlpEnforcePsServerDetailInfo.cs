/*
 * Stores name and value detail pairs per monitor. The cache class gathers the monitor name, host,
 * detail name and value. Its Create copies all four into a fresh Realm record.
 */
using Realms;

namespace Diag.Database.Models.Dlp
{
    public sealed class DlpEnforcePsServerDetailInfoCache : IRealmObjectCache
    {
        public string MonitorName { get; set; }
        public string MonitorHost { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }

        /// <summary>
        /// Each call builds a new instance that is not yet in any realm. No primary key is
        /// declared, so the results of repeated calls persist as separate records.
        /// </summary>
        public RealmObject Create()
        {
            return new DlpEnforcePsServerDetailInfo
            {
                MonitorName = this.MonitorName,
                MonitorHost = this.MonitorHost,
                Name = this.Name,
                Value = this.Value
            };
        }
    }


    public sealed class DlpEnforcePsServerDetailInfo : RealmObject
    {
        public string MonitorName { get; set; }
        public string MonitorHost { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
