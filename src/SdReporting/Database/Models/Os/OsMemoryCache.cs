/*
 * Holds one memory snapshot as plain values, each number paired with a string form, and turns it
 * into a Realm object on request.
 */
namespace Diag.Database.Models.Os
{
    public sealed class OsMemoryCache : IRealmObjectCache
    {
        public int MemoryLoad { get; set; }
        public string MemoryLoadStr { get; set; }

        public long TotalPhys { get; set; }
        public string TotalPhysStr { get; set; }

        public long AvailPhys { get; set; }
        public string AvailPhysStr { get; set; }

        public long TotalPageFile { get; set; }
        public string TotalPageFileStr { get; set; }

        public long AvailPageFile { get; set; }
        public string AvailPageFileStr { get; set; }

        /// <summary>
        /// Builds a new OsMemory on every call and copies all ten properties across one to one, so
        /// each call returns a separate object.
        /// </summary>
        public Realms.RealmObject Create() => new OsMemory
        {
            MemoryLoad = MemoryLoad, MemoryLoadStr = MemoryLoadStr, TotalPhys = TotalPhys, TotalPhysStr = TotalPhysStr,
            AvailPhys = AvailPhys, AvailPhysStr = AvailPhysStr, TotalPageFile = TotalPageFile, TotalPageFileStr = TotalPageFileStr,
            AvailPageFile = AvailPageFile, AvailPageFileStr = AvailPageFileStr
        };
    }
}
