using Realms;
using PropertyChanged;
using System;
using System.Threading.Tasks;

namespace Diag.Database.Models.Win
{
    /// <summary>
    /// one object per task, keyed by its full task path. Preserve on every member keeps the linker
    /// from stripping properties that Realm reads only through its schema. DoNotNotify keeps
    /// PropertyChanged from weaving change events into each setter.
    /// </summary>
    [Preserve(AllMembers = true, Conditional = false)]
    public sealed class WinScheduledTask : RealmObject
    {
        #region realm schema

        /// <summary>
        /// for example: "\Microsoft\Windows\Clip\License Validation"
        /// </summary>
        [PrimaryKey]
        [Preserve]
        [DoNotNotify]
        public string Path { get; set; }

        /// <summary>
        /// the task's folder parent. when it's same as path - no parent - root task
        /// </summary>
        [Preserve]
        [DoNotNotify]
        public string ParentPath { get; set; }

        /// <summary>
        /// the task's compatiblity - version needed to run this tasks, for example: v2.6
        /// </summary>
        [Preserve]
        [DoNotNotify]
        public string Compatibility { get; set; }

        /// <summary>
        /// string? marks the column optional in the Realm schema, so it may be stored as null;
        /// non-nullable strings here carry no such marker.
        /// </summary>
        [Preserve]
        [DoNotNotify]
        public string? Description { get; set; }

        [Preserve]
        [DoNotNotify]
        public string Author { get; set; }

        [Preserve]
        [DoNotNotify]
        public string Version { get; set; }

        /// <summary>
        /// DateTimeOffset keeps the offset alongside the instant, so times read on machines in
        /// different zones still compare correctly.
        /// </summary>
        [Preserve]
        [DoNotNotify]
        public DateTimeOffset CreationDate { get; set; }

        [Preserve]
        [DoNotNotify]
        public string? Documentation { get; set; }

        [Preserve]
        [DoNotNotify]
        public string Uri { get; set; }

        [Preserve]
        [DoNotNotify]
        public string? Source { get; set; }

        /// <summary>
        /// not nullable, so a task that has never run still gets a stored value here rather than
        /// null.
        /// </summary>
        [Preserve]
        [DoNotNotify]
        public DateTimeOffset LastRunTime { get; set; }

        [Preserve]
        [DoNotNotify]
        public DateTimeOffset NextRunTime { get; set; }

        /// <summary>
        /// kept as the raw int result code, not parsed or mapped here.
        /// </summary>
        [Preserve]
        [DoNotNotify]
        public int LastTaskResult { get; set; }

        /// <summary>
        /// when it should have run but the machine was off
        /// </summary>
        [Preserve]
        [DoNotNotify]
        public int NumberOfMissedRuns { get; set; }

        /// <summary>
        /// for example: "Ready"
        /// </summary>
        [Preserve]
        [DoNotNotify]
        public string? Status { get; set; }

        /// <summary>
        /// flags may take any combination of, for example: "StopOnIdleEnd DontStartIfOnBatteries Enabled Hidden"
        /// </summary>
        [Preserve]
        [DoNotNotify]
        public string? Flags { get; set; }

        /// <summary>
        /// kept as the scheduler's text value, like Priority and the security fields below, rather
        /// than as an enum, so new values need no schema change.
        /// </summary>
        [Preserve]
        [DoNotNotify]
        public string? MultipleInstancePolicy { get; set; }

        [Preserve]
        [DoNotNotify]
        public string? Priority { get; set; }

        /// <summary>
        /// Specifies the amount of time that Task Scheduler attempts to restart the task.
        /// </summary>
        [Preserve]
        [DoNotNotify]
        public string? RestartInterval { get; set; }

        /// <summary>
        /// Specifies the number of times that Task Scheduler attempts to restart the task.
        /// </summary>
        [Preserve]
        [DoNotNotify]
        public int RestartCount { get; set; }

        /// <summary>
        /// Specifies the amount of time that is allowed to complete the task
        /// </summary>
        [Preserve]
        [DoNotNotify]
        public string? ExecutionTimeLimit { get; set; }

        /// <summary>
        /// Specifies the amount of time that Task Scheduler waits before deleting the task after it expires
        /// </summary>
        [Preserve]
        [DoNotNotify]
        public string? DeleteExpiredTaskAfter { get; set; }

        /// <summary>
        /// Specifies the amount of time Task Scheduler waits for an idle condition before it runs the task
        /// </summary>
        [Preserve]
        [DoNotNotify]
        public string? IdleDuration { get; set; }

        /// <summary>
        /// Specifies the maximum amount of time that Task Scheduler waits for an idle condition
        /// </summary>
        [Preserve]
        [DoNotNotify]
        public string? IdleDeadline { get; set; }

        /// <summary>
        /// The rule that defines the security context that is used to run the task
        /// </summary>
        [Preserve]
        [DoNotNotify]
        public string? LogonType { get; set; }

        [Preserve]
        [DoNotNotify]
        public string? RunLevel { get; set; }

        [Preserve]
        [DoNotNotify]
        public string? TokenSidType { get; set; }

        [Preserve]
        [DoNotNotify]
        public string? PrincipalId { get; set; }

        [Preserve]
        [DoNotNotify]
        public string? PrincipalName { get; set; }

        [Preserve]
        [DoNotNotify]
        public string? UserId { get; set; }

        [Preserve]
        [DoNotNotify]
        public string? GroupId { get; set; }

        /// <summary>
        /// unlike the neighbouring principal fields this is not marked nullable.
        /// </summary>
        [Preserve]
        [DoNotNotify]
        public string RequiredPrivileges { get; set; }

        
#endregion
    }

}
