/*
 * Stores one CPU description as a Realm object. Counts and identifiers such as family, model and
 * stepping are integers, while clock speeds, flags and the other descriptive values stay as text.
 * LinuxCpuCache.Create builds instances from a plain copy of the same fields.
 */
using Realms;

namespace Diag.Database.Models.Linux
{
    [Preserve(AllMembers = true)]
    public sealed class LinuxCpu : RealmObject
    {
        public string AddressSizes { get; set; }
        public string Architecture { get; set; }
        public string ByteOrder { get; set; }
        public int CorePerSocket { get; set; }
        public int CpuCounts { get; set; }
        public int CpuFamily { get; set; }
        /// <summary>
        /// Clock speeds are kept as strings, so no numeric parsing happens when they are stored.
        /// </summary>
        public string CpuMhz { get; set; }
        public string CpuMhzMax { get; set; }
        public string CpuOperationModes { get; set; }
        public string Flags { get; set; }
        public string HypervisorVendor { get; set; }
        public int Model { get; set; }
        public string ModelName { get; set; }
        public int NumberOfSockets { get; set; }
        public int Stepping { get; set; }
        public int ThreadsPerCore { get; set; }
        public string VendorId { get; set; }
        public string Virtualization { get; set; }
    }
}
