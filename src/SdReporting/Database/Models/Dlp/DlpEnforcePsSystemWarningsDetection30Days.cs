/*
 * Defines a Realm-persisted record type; Realm maps each public property to a stored column: four
 * strings and three integers.
 */
using Realms;

namespace Diag.Database.Models.Dlp
{
    public sealed class DlpEnforcePsSystemWarningsDetection30Days : RealmObject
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
