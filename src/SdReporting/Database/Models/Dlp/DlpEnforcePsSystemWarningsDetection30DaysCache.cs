/*
 * Holds per-monitor warning event values in a cache object, whose Create builds the warnings
 * record type from them.
 */
using Realms;

namespace Diag.Database.Models.Dlp
{
    public sealed class DlpEnforcePsSystemWarningsDetection30DaysCache : IRealmObjectCache
    {
        public string MonitorName { get; set; }
        public int EventCount { get; set; }
        public int EventCode { get; set; }
        public string Param1 { get; set; }
        public string Param2 { get; set; }
        public int Age { get; set; }
        public string Rank { get; set; }

        /// <summary>
        /// Copies the same seven fields as the 30-day error cache. Callers receive the record only
        /// through its RealmObject base type.
        /// </summary>
        public RealmObject Create()
        {
            return new DlpEnforcePsSystemWarningsDetection30Days
            {
                MonitorName = this.MonitorName,
                EventCount = this.EventCount,
                EventCode = this.EventCode,
                Param1 = this.Param1,
                Param2 = this.Param2,
                Age = this.Age,
                Rank = this.Rank,
            };
        }
    }
}
