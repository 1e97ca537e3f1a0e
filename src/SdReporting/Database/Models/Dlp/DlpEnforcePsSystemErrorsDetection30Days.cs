/*
 * Keeps per-monitor event rows with a code, a count, two parameter strings, an age and a rank. The
 * cache class is filled first. Create then turns it into a new Realm object carrying all seven
 * values, which the caller can add to a realm.
 */
using Realms;

namespace Diag.Database.Models.Dlp
{
    public sealed class DlpEnforcePsSystemErrorsDetection30DaysCache : IRealmObjectCache
    {
        public string MonitorName { get; set; }
        public int EventCount { get; set; }
        public int EventCode { get; set; }
        public string Param1 { get; set; }
        public string Param2 { get; set; }
        public int Age { get; set; }
        public string Rank { get; set; }

        /// <summary>
        /// Properties are copied one to one. A property added to the record type needs a matching
        /// line here, or it stays at its default.
        /// </summary>
        public RealmObject Create()
        {
            return new DlpEnforcePsSystemErrorsDetection30Days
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
    public sealed class DlpEnforcePsSystemErrorsDetection30Days : RealmObject
    {
        public string MonitorName { get; set; }
        public int EventCount { get; set; }
        public int EventCode { get; set; }
        public string Param1 { get; set; }
        public string Param2 { get; set; }
        public int Age { get; set; }
        public string Rank { get; set; }
    }
}
