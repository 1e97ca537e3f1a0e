/*
 * Pairs a plain holder of five values with a Realm-persisted record of the same shape. The
 * holder's Create builds a new record, copying each value one for one, so values can be filled in
 * on an ordinary object and turned into the stored type later.
 */
using Realms;

namespace Diag.Database.Models.Dlp
{
    public sealed class DlpEnforcePsSystemWarningsEnforce90DaysOldCache : IRealmObjectCache
    {
        public int EventCode { get; set; }
        public int EventCount { get; set; }
        public string Param1 { get; set; }
        public string Param2 { get; set; }
        public int Age { get; set; }

        /// <summary>
        /// The returned record is unmanaged; Realm stores it only once the caller adds it to a
        /// Realm.
        /// </summary>
        public RealmObject Create()
        {
            return new DlpEnforcePsSystemWarningsEnforce90DaysOld()
            {
                EventCode = EventCode,
                EventCount = EventCount,
                Param1 = Param1,
                Param2 = Param2,
                Age = Age
            };
        }
    }

    public sealed class DlpEnforcePsSystemWarningsEnforce90DaysOld : RealmObject
    {
        public int EventCode { get; set; }

        public int EventCount { get; set; }

        public string Param1 { get; set; }

        public string Param2 { get; set; }

        public int Age { get; set; }
    }
}
