/*
 * Holds a process snapshot as plain settable values, then turns it into a new WinProcess through
 * Create. Callers fill the properties first and call Create afterwards, since Create reads them
 * only at the moment it runs. Properties left unset keep their type defaults (null, 0 or false),
 * and Create passes those on unchanged.
 */
using System;
using Realms;

namespace Diag.Database.Models.Win
{
    /// <summary>
    /// Implements IRealmObjectCache, whose Create method is the only member here with logic.
    /// </summary>
    public sealed class WinProcessCache : IRealmObjectCache
    {
        public long   ProcessId { get; set; }
        public long   ParentProcessId { get; set; }
        public string ProcessName { get; set; }
        public string ParentProcessName { get; set; }
        public string MainWindowTitle { get; set; }
        /// <summary>
        /// Stored as a plain int and copied as is; no check or conversion happens in this class.
        /// </summary>
        public int Bit { get; set; }

        public string FileId { get; set; }
        public string File { get; set; }
        /// <summary>
        /// The int and string forms of the priority class are independent properties, and Create
        /// copies each without deriving one from the other, so each has to be set separately.
        /// </summary>
        public int PriorityClassI { get; set; }
        public string PriorityClass { get; set; }
        public int HandleCount { get; set; }
        public int ModuleCount { get; set; }
        public int ThreadCount { get; set; }
        /// <summary>
        /// The two working-set limits are held as int, while the memory sizes below are long.
        /// </summary>
        public int MaxWorkingSet { get; set; }
        public int MinWorkingSet { get; set; }
        public long NonpagedSystemMemorySize64 { get; set; }
        public long PagedMemorySize64 { get; set; }
        public long PagedSystemMemorySize64 { get; set; }
        public long PeakPagedMemorySize64 { get; set; }
        public long PeakVirtualMemorySize64 { get; set; }
        public long PeakWorkingSet64 { get; set; }
        public long PrivateMemorySize64 { get; set; }
        public long VirtualMemorySize64 { get; set; }
        public long WorkingSet64 { get; set; }
        /// <summary>
        /// Like the priority class pair, the int and string forms of the affinity are copied
        /// separately and never reconciled.
        /// </summary>
        public int ProcessorAffinityI { get; set; }
        public string ProcessorAffinity { get; set; }
        public bool IsUIResponding { get; set; }
        public int SessionId { get; set; }
        public DateTimeOffset StartTime { get; set; }
        /// <summary>
        /// Processor times are kept as whole seconds in long values.
        /// </summary>
        public long PrivilegedProcessorTimeSecs { get; set; }
        public long TotalProcessorTimeSecs { get; set; }
        public long UserProcessorTimeSecs { get; set; }
        public string UserName { get; set; }
        public string CommandLineArgs { get; set; }

        /// <summary>
        /// Each call builds a separate WinProcess by assigning every property by name and returns
        /// it typed as RealmObject. A property added to both classes is not carried over unless it
        /// is also assigned here.
        /// </summary>
        public RealmObject Create()
        {
            return new WinProcess()
                   {
                       ProcessId = ProcessId,
                       ParentProcessId = ParentProcessId,
                       ProcessName = ProcessName,
                       ParentProcessName = ParentProcessName,
                       MainWindowTitle = MainWindowTitle,
                       Bit = Bit,
                       FileId = FileId,
                       File = File,
                       PriorityClassI = PriorityClassI,
                       PriorityClass = PriorityClass,
                       HandleCount = HandleCount,
                       ModuleCount = ModuleCount,
                       ThreadCount = ThreadCount,
                       MaxWorkingSet = MaxWorkingSet,
                       MinWorkingSet = MinWorkingSet,
                       NonpagedSystemMemorySize64 = NonpagedSystemMemorySize64,
                       PagedMemorySize64 = PagedMemorySize64,
                       PagedSystemMemorySize64 = PagedSystemMemorySize64,
                       PeakPagedMemorySize64 = PeakPagedMemorySize64,
                       PeakVirtualMemorySize64 = PeakVirtualMemorySize64,
                       PeakWorkingSet64 = PeakWorkingSet64,
                       PrivateMemorySize64 = PrivateMemorySize64,
                       VirtualMemorySize64 = VirtualMemorySize64,
                       WorkingSet64 = WorkingSet64,
                       ProcessorAffinityI = ProcessorAffinityI,
                       ProcessorAffinity = ProcessorAffinity,
                       IsUIResponding = IsUIResponding,
                       SessionId = SessionId,
                       StartTime = StartTime,
                       PrivilegedProcessorTimeSecs = PrivilegedProcessorTimeSecs,
                       TotalProcessorTimeSecs = TotalProcessorTimeSecs,
                       UserProcessorTimeSecs = UserProcessorTimeSecs,
                       UserName = UserName,
                       CommandLineArgs = CommandLineArgs,
                   };
        }
    }
}
