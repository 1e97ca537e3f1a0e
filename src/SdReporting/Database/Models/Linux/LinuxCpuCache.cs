/*
 * Holds the same CPU fields as LinuxCpu on a plain object that is not tied to a Realm. Through
 * IRealmObjectCache it offers Create, which turns these values into a new LinuxCpu. Because values
 * are copied field by field, the plain object can be filled first and turned into a Realm object
 * later.
 */
using Realms;

namespace Diag.Database.Models.Linux
{
    public sealed class LinuxCpuCache : IRealmObjectCache
    {
        public string AddressSizes { get; set; }
        public string Architecture { get; set; }
        public string ByteOrder { get; set; }
        public int CorePerSocket { get; set; }
        public int CpuCounts { get; set; }
        public int CpuFamily { get; set; }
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
        /// <summary>
        /// Each call builds a fresh, unmanaged LinuxCpu with all eighteen properties copied across.
        /// A property added to both classes must also be added here, or it will stay at its
        /// default.
        /// </summary>
        public RealmObject Create() => new LinuxCpu() { AddressSizes = AddressSizes, Architecture = Architecture, ByteOrder = ByteOrder, CpuOperationModes = CpuOperationModes, Flags = Flags, HypervisorVendor = HypervisorVendor, Model = Model, ModelName = ModelName, CpuCounts = CpuCounts, CpuFamily = CpuFamily, ThreadsPerCore = ThreadsPerCore, CorePerSocket = CorePerSocket, NumberOfSockets = NumberOfSockets, Stepping = Stepping, VendorId = VendorId, CpuMhz = CpuMhz, CpuMhzMax = CpuMhzMax, Virtualization = Virtualization };
    }
}
