/*
 * Holds a snapshot of one thread's fields in a plain cache object, then turns it into a stored
 * WinProcessThread through Create. The stored record keeps priority, state and wait reason as
 * strings, and three read-only properties parse them back into System.Diagnostics enums through
 * SdConvert.GetEnum each time they are read. A field added to one class but not copied in Create
 * is lost when the record is built.
 */
using System;

using Diag.Lib;

using Realms;

namespace Diag.Database.Models.Win {
    public sealed class WinProcessThreadCache : IRealmObjectCache {
        public long ProcessId { get; set; }
        public string ProcessName { get; set; }
        public int Bit { get; set; }
        public long ThreadId { get; set; }
        public string PriorityLevel { get; set; }
        public long PrivilegedProcessorTimeSecs { get; set; }
        public long TotalProcessorTimeSecs { get; set; }
        public long UserProcessorTimeSecs { get; set; }
        public DateTimeOffset StartTime { get; set; }
        public string ThreadState { get; set; }
        public string WaitReason { get; set; }

        /// <summary>
        /// Copies every property one to one; StartTime keeps its offset because both sides use
        /// DateTimeOffset.
        /// </summary>
        public RealmObject Create() {
            return new WinProcessThread() {
                ProcessId = ProcessId,
                ProcessName = ProcessName,
                Bit = Bit,
                ThreadId = ThreadId,
                PriorityLevel = PriorityLevel,
                PrivilegedProcessorTimeSecs = PrivilegedProcessorTimeSecs,
                TotalProcessorTimeSecs = TotalProcessorTimeSecs,
                UserProcessorTimeSecs = UserProcessorTimeSecs,
                StartTime = StartTime,
                ThreadState = ThreadState,
                WaitReason = WaitReason
            };
        }
    }

    public sealed class WinProcessThread : RealmObject {
        public long ProcessId { get; set; }
        public string ProcessName { get; set; }
        public int Bit { get; set; }
        public long ThreadId { get; set; }
        public string PriorityLevel { get; set; }
        /// <summary>
        /// Derived from PriorityLevel on each read and not stored, so changing it means setting the
        /// string.
        /// </summary>
        public System.Diagnostics.ThreadPriorityLevel PriorityLevelType => SdConvert.GetEnum<System.Diagnostics.ThreadPriorityLevel>( PriorityLevel );
        public long PrivilegedProcessorTimeSecs { get; set; }
        public long TotalProcessorTimeSecs { get; set; }
        public long UserProcessorTimeSecs { get; set; }
        public DateTimeOffset StartTime { get; set; }
        public string ThreadState { get; set; }
        /// <summary>
        /// Uses the same string-to-enum parse as PriorityLevelType, here for ThreadState.
        /// </summary>
        public System.Diagnostics.ThreadState ThreadStateType => SdConvert.GetEnum<System.Diagnostics.ThreadState>( ThreadState );
        public string WaitReason { get; set; }
        public System.Diagnostics.ThreadWaitReason WaitReasonType => SdConvert.GetEnum<System.Diagnostics.ThreadWaitReason>( WaitReason );
    }
}
