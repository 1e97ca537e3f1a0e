/*
 * Holds one snapshot of system memory figures in Realm, with each numeric value stored next to a
 * string field of its own. Change notification is turned off on every property.
 */
using Realms;
using PropertyChanged;
using Diag.Database.Models.Win;

namespace Diag.Database.Models.Os
{
    /// <summary>
    /// AllMembers keeps every property of this model from being trimmed away by the linker.
    /// </summary>
    [Preserve(AllMembers = true)]
    public sealed class OsMemory : RealmObject
    {
        /// <summary>
        /// DoNotNotify tells the PropertyChanged weaver not to inject change notification into this
        /// property's setter.
        /// </summary>
        [DoNotNotify]
        public int MemoryLoad { get; set; } // memory utilization, 0% = none used, 100% = all used
        [DoNotNotify]
        public string MemoryLoadStr { get; set; }
        [DoNotNotify]
        public long TotalPhys { get; set; } // in bytes
        [DoNotNotify]
        public string TotalPhysStr { get; set; }
        [DoNotNotify]
        public long AvailPhys { get; set; } // in bytes
        [DoNotNotify]
        public string AvailPhysStr { get; set; }
        [DoNotNotify]
        public long TotalPageFile { get; set; } // in bytes
        [DoNotNotify]
        public string TotalPageFileStr { get; set; }
        [DoNotNotify]
        public long AvailPageFile { get; set; } // in bytes (returns available committed commit limit)
        [DoNotNotify]
        public string AvailPageFileStr { get; set; }

        /// <summary>
        /// Realm needs a public parameterless constructor to materialize stored objects, and
        /// Preserve keeps it from being trimmed.
        /// </summary>
        [Preserve]
        public OsMemory()
        {

        }
    }
}
