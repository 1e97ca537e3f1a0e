/*
 * Holds a memory snapshot as a Realm record. It stores the load, physical, page file, virtual,
 * extended virtual and commit figures, each kept as a long or int next to a separate text form.
 * WinMemory can copy itself through Clone or CloneAsObject. It also offers a tolerance check for
 * comparing two unsigned amounts. WinMemoryCache carries the same twenty properties outside Realm,
 * and its Create turns them into a new WinMemory. A property added to one of these types must be
 * added by hand to the other type and to both copy initializers, or it is silently left out of the
 * copies.
 */
using Realms;
using System;

namespace Diag.Database.Models.Win
{
    public sealed class WinMemory : RealmObject, IRealmCloneable<WinMemory>
    {
        /// <summary>
        /// Each number has a matching Str property that is set on its own. Nothing here derives the
        /// text from the number, so the two can disagree.
        /// </summary>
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
        public long TotalVirtual { get; set; }
        public string TotalVirtualStr { get; set; }
        public long AvailVirtual { get; set; }
        public string AvailVirtualStr { get; set; }
        public long AvailExtendedVirtual { get; set; }
        public string AvailExtendedVirtualStr { get; set; }
        public long CommitTotal { get; set; }
        public string CommitTotalStr { get; set; }
        public long CommitLimit { get; set; }
        public string CommitLimitStr { get; set; }

        /// <summary>
        /// Returns 0 if dcMemoryValue is within 2% of value,
        /// else returns -1 when less than value & 1 when greater.
        /// </summary>
        public int CompareTo(ulong dcMemoryValue, ulong value)
        {
            // Floating point math can take it from there
            double min = Convert.ToDouble(value) * 0.98;
            // The band is inclusive and scales with value. For value 1000, min is 980 and max is
            // 1020, so 980 and 1020 both count as equal. 979 returns -1 and 1021 returns 1. For
            // value 0, the band is exactly zero, so any positive input returns 1.
            double max = Convert.ToDouble(value) * 1.02;
            // The comparison uses only the two arguments and never reads this instance's fields.
            double dcMemoryValue1 = Convert.ToDouble(dcMemoryValue);
            if (dcMemoryValue1 < min)
                return -1;
            else if (dcMemoryValue1 > max)
                return 1;
            // This is reached only when the value lies between min and max, including both ends.
            return 0;
        }

        /// <summary>
        /// Returns a new standalone WinMemory holding the same values as all twenty properties.
        /// Strings are shared by reference, which is harmless because strings are immutable.
        /// </summary>
        public WinMemory Clone()
            => new WinMemory()
            {
                MemoryLoad = this.MemoryLoad,
                MemoryLoadStr = this.MemoryLoadStr,
                TotalPhys = this.TotalPhys,
                TotalPhysStr = this.TotalPhysStr,
                AvailPhys = this.AvailPhys,
                AvailPhysStr = this.AvailPhysStr,
                TotalPageFile = this.TotalPageFile,
                TotalPageFileStr = this.TotalPageFileStr,
                AvailPageFile = this.AvailPageFile,
                AvailPageFileStr = this.AvailPageFileStr,
                TotalVirtual = this.TotalVirtual,
                TotalVirtualStr = this.TotalVirtualStr,
                AvailVirtual = this.AvailVirtual,
                AvailVirtualStr = this.AvailVirtualStr,
                AvailExtendedVirtual = this.AvailExtendedVirtual,
                AvailExtendedVirtualStr = this.AvailExtendedVirtualStr,
                CommitTotal = this.CommitTotal,
                CommitTotalStr = this.CommitTotalStr,
                CommitLimit = this.CommitLimit,
                CommitLimitStr = this.CommitLimitStr,
            };
        /// <summary>
        /// Exposes Clone with an object return type for callers that do not know the concrete type.
        /// </summary>
        public object CloneAsObject()
            => Clone();
    }
    /// <summary>
    /// Plain carrier with the same twenty properties as WinMemory. It lets values be filled in
    /// before any Realm object exists.
    /// </summary>
    public sealed class WinMemoryCache : IRealmObjectCache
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
        public long TotalVirtual { get; set; }
        public string TotalVirtualStr { get; set; }
        public long AvailVirtual { get; set; }
        public string AvailVirtualStr { get; set; }
        public long AvailExtendedVirtual { get; set; }
        public string AvailExtendedVirtualStr { get; set; }
        public long CommitTotal { get; set; }
        public string CommitTotalStr { get; set; }
        public long CommitLimit { get; set; }
        public string CommitLimitStr { get; set; }
        /// <summary>
        /// Builds a new WinMemory by copying every property one to one. No conversion or check is
        /// applied.
        /// </summary>
        public RealmObject Create()
            => new WinMemory()
            {
                MemoryLoad = this.MemoryLoad,
                MemoryLoadStr = this.MemoryLoadStr,
                TotalPhys = this.TotalPhys,
                TotalPhysStr = this.TotalPhysStr,
                AvailPhys = this.AvailPhys,
                AvailPhysStr = this.AvailPhysStr,
                TotalPageFile = this.TotalPageFile,
                TotalPageFileStr = this.TotalPageFileStr,
                AvailPageFile = this.AvailPageFile,
                AvailPageFileStr = this.AvailPageFileStr,
                TotalVirtual = this.TotalVirtual,
                TotalVirtualStr = this.TotalVirtualStr,
                AvailVirtual = this.AvailVirtual,
                AvailVirtualStr = this.AvailVirtualStr,
                AvailExtendedVirtual = this.AvailExtendedVirtual,
                AvailExtendedVirtualStr = this.AvailExtendedVirtualStr,
                CommitTotal = this.CommitTotal,
                CommitTotalStr = this.CommitTotalStr,
                CommitLimit = this.CommitLimit,
                CommitLimitStr = this.CommitLimitStr,
            };
    }
}
