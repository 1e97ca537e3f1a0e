/*
 * Represents one database lock entry as a plain cache object and converts it into a Realm object
 * for storage. Every field is kept as text, including the process id, the request times and the
 * user-transaction flag. Values therefore pass through unparsed, exactly as they were set. Create
 * copies all fourteen fields into a new, unmanaged SepConsoleDbStatDeadLock, which is stored only
 * when a caller adds it to a realm.
 */
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.Sep
{
    public sealed class SepConsoleDbStatDeadLockCache : IRealmObjectCache
    {
        /// <summary>
        /// SPID is text, so ordering by it compares characters, not numbers: "9" sorts after "10".
        /// </summary>
        public string SPID { get; set; } = default!;
        public string DatabaseName { get; set; } = default!;
        public string LockedObjectName { get; set; } = default!;
        public string LockedObjectId { get; set; } = default!;
        public string LockedResource { get; set; } = default!;
        public string LockType { get; set; } = default!;
        public string LoginName { get; set; } = default!;
        public string HostName { get; set; } = default!;
        /// <summary>
        /// The request times are strings, so comparing or sorting them works on characters rather
        /// than on points in time.
        /// </summary>
        public string LastRequestStartTime { get; set; } = default!;
        public string LastRequestEndTime { get; set; } = default!;
        public string Status { get; set; } = default!;
        public string SqlStatementText { get; set; } = default!;
        /// <summary>
        /// IsUserTransaction holds whatever text was assigned rather than a bool, and no check
        /// limits it to particular values.
        /// </summary>
        public string IsUserTransaction { get; set; } = default!;
        public string TransactionName { get; set; } = default!;
        /// <summary>
        /// Returns a new object on each call that refers to the same strings. Strings are
        /// immutable, so assigning new values to the cache afterwards cannot change an object
        /// already returned.
        /// </summary>
        public RealmObject Create() => new SepConsoleDbStatDeadLock
        {
            SPID = this.SPID,
            DatabaseName = this.DatabaseName,
            LockedObjectName = this.LockedObjectName,
            LockedObjectId = this.LockedObjectId,
            LockedResource = this.LockedResource,
            LockType = this.LockType,
            LoginName = this.LoginName,
            HostName = this.HostName,
            LastRequestStartTime = this.LastRequestStartTime,
            LastRequestEndTime = this.LastRequestEndTime,
            Status = this.Status,
            SqlStatementText = this.SqlStatementText,
            IsUserTransaction = this.IsUserTransaction,
            TransactionName = this.TransactionName
        };

    }
    /// <summary>
    /// No property is a primary key, so the same SPID added more than once yields several rows
    /// rather than replacing one.
    /// </summary>
    [Preserve(AllMembers = true)]
    public sealed class SepConsoleDbStatDeadLock : RealmObject
    {
        /// <summary>
        /// Realm needs this public parameterless constructor to create instances when reading
        /// stored rows.
        /// </summary>
        [Preserve]
        public SepConsoleDbStatDeadLock() { }
        [Preserve]
        public string SPID { get; set; }
        [Preserve]
        public string DatabaseName { get; set; }
        [Preserve]
        public string LockedObjectName { get; set; }
        [Preserve]
        public string LockedObjectId { get; set; }
        [Preserve]
        public string LockedResource { get; set; }
        [Preserve]
        public string LockType { get; set; }
        [Preserve]
        public string LoginName { get; set; }
        [Preserve]
        public string HostName { get; set; }
        [Preserve]
        public string LastRequestStartTime { get; set; }
        [Preserve]
        public string LastRequestEndTime { get; set; }
        [Preserve]
        public string Status { get; set; }
        [Preserve]
        public string SqlStatementText { get; set; }
        [Preserve]
        public string IsUserTransaction { get; set; }
        [Preserve]
        public string TransactionName { get; set; }
    }

}
