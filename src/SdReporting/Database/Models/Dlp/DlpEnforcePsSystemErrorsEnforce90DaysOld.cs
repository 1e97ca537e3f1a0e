/*
 * Follows the same pattern as the 30-day error rows, but without a monitor name or rank. The cache
 * holds the event code, count, two parameters and age, and Create copies them into a new Realm
 * object.
 */
using Realms;

namespace Diag.Database.Models.Dlp
{
    public sealed class DlpEnforcePsSystemErrorsEnforce90DaysOldCache : IRealmObjectCache
    {
        public int EventCode { get; set; }
        public int EventCount { get; set; }
        public string Param1 { get; set; }
        public string Param2 { get; set; }
        public int Age { get; set; }

        /// <summary>
        /// Integers copy by value, so a cache whose fields were never set yields zeros in the
        /// stored record.
        /// </summary>
        public RealmObject Create()
        {
            return new DlpEnforcePsSystemErrorsEnforce90DaysOld
            {
                EventCode = this.EventCode,
                EventCount = this.EventCount,
                Param1 = this.Param1,
                Param2 = this.Param2,
                Age = this.Age,
            };
        }
    }
    public sealed class DlpEnforcePsSystemErrorsEnforce90DaysOld : RealmObject
    {
        public int EventCode { get; set; }
        public int EventCount { get; set; }
        public string Param1 { get; set; }
        public string Param2 { get; set; }
        public int Age { get; set; }
    }
}
