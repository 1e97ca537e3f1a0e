/*
 * Holds one server policy log entry as a plain in-memory object and turns it into a Realm object
 * for storage. The cache class is filled in first. Create then copies all ten of its values into a
 * new, unmanaged SepConsoleDbServerPolicyLog, which is stored only when a caller adds it to a
 * realm. The two classes share no state beyond that copy.
 */
using PropertyChanged;
using Realms;
using System;

namespace Diag.Database.Models.Sep
{
    public sealed class SepConsoleDbServerPolicyLogCache : IRealmObjectCache
    {
        public long Usn { get; set; } = default!;
        /// <summary>
        /// Strings start as null, since default! only silences the nullable warning. An unset
        /// string is carried into the Realm object as null.
        /// </summary>
        public string DomainId { get; set; } = default!;
        public string SiteId { get; set; } = default!;
        public string ServerId { get; set; } = default!;
        public long TimeStamp { get; set; } = default!;
        public DateTimeOffset Date { get; set; } = default!;
        public int EventId { get; set; } = default!;
        public string ObjectId { get; set; } = default!;
        public string AdminId { get; set; } = default!;
        public string EventDesc { get; set; } = default!;

        /// <summary>
        /// Each call builds a fresh object, so calling Create twice gives two separate objects that
        /// become two rows if both are added. Later changes to the cache do not reach either
        /// object.
        /// </summary>
        public RealmObject Create() => new SepConsoleDbServerPolicyLog
        {
            Usn = this.Usn,
            DomainId = this.DomainId,
            SiteId = this.SiteId,
            ServerId = this.ServerId,
            TimeStamp = this.TimeStamp,
            Date = this.Date,
            EventId = this.EventId,
            ObjectId = this.ObjectId,
            AdminId = this.AdminId,
            EventDesc = this.EventDesc
        };
    }

    /// <summary>
    /// Preserve keeps the class and its members from being removed by a trimming linker.
    /// </summary>
    [Preserve(AllMembers = true)]
    public sealed class SepConsoleDbServerPolicyLog : RealmObject
    {
        /// <summary>
        /// Realm needs a public parameterless constructor to create instances when it reads stored
        /// rows.
        /// </summary>
        [Preserve]
        public SepConsoleDbServerPolicyLog() { }
        [Preserve]
        public long Usn { get; set; }
        [Preserve]
        public string DomainId { get; set; }
        [Preserve]
        public string SiteId { get; set; }
        [Preserve]
        public string ServerId { get; set; }
        [Preserve]
        public long TimeStamp { get; set; }
        /// <summary>
        /// Date and TimeStamp are copied independently, and nothing here derives one from the other
        /// or keeps them in step.
        /// </summary>
        [Preserve]
        public DateTimeOffset Date { get; set; }
        [Preserve]
        public int EventId { get; set; }
        [Preserve]
        public string ObjectId { get; set; }
        [Preserve]
        public string AdminId { get; set; }
        [Preserve]
        public string EventDesc { get; set; }

    }
}
