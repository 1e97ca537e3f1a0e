/*
 * Defines Realm rows for queued commands and their completion results. Each row type has a plain
 * cache class whose Create copies its values into a new RealmObject that is not yet in any Realm.
 * SdCmd is the main row, keyed by Id. SdCmdCompleted holds completion results, which its summary
 * marks as temporary, along with an IsDbUpdated flag. Status and product values are stored as
 * strings and turned into enums when read.
 */
using Diag.Lib;
using PropertyChanged;
using Realms;
using System;
namespace Diag.Database.Models.DalreLin
{
    /// <summary>
    /// Plain mirror of SdCmd's stored properties, with one matching property for each. A field
    /// added to SdCmd must also be added here and copied in Create, or new rows get that field's
    /// default value.
    /// </summary>
    public sealed class SdCmdCache : IRealmObjectCache
    {
        public string Id { get; set; }
        public DateTimeOffset Started { get; set; }
        public DateTimeOffset Completed { get; set; }
        public int QueueOrder { get; set; }
        public string Name { get; set; }
        public string NameSpace { get; set; }
        public string ProductShortNameStr { get; set; }
        public int ScanId { get; set; }
        public long Seconds { get; set; }
        public string StatusStr { get; set; }
        public string CompletedMessage { get; set; }
        public string CompletedStatus { get; set; }
        public string Unique { get; set; }
        public string Source { get; set; }
        public string InitialTitle { get; set; }
        /// <summary>
        /// Builds a fresh SdCmd that is not yet in any Realm, so the caller must add it to store
        /// it. Id is SdCmd's primary key, so adding a second row with the same Id either throws or
        /// replaces the first, depending on how Realm's Add is called.
        /// </summary>
        public RealmObject Create() => new SdCmd
        {
            Id = Id,
            Started = Started,
            Completed = Completed,
            QueueOrder = QueueOrder,
            Name = Name,
            NameSpace = NameSpace,
            ProductShortNameStr = ProductShortNameStr,
            ScanId = ScanId,
            Seconds = Seconds,
            StatusStr = StatusStr,
            CompletedMessage = CompletedMessage,
            CompletedStatus = CompletedStatus,
            Unique = Unique,
            Source = Source,
            InitialTitle = InitialTitle,
        };

    }


    [Preserve(AllMembers = true, Conditional = false)]
    public sealed class SdCmd : RealmObject
    {
        public class Enums
        {
            /// <summary>
            /// Kept in StatusStr as text and read back through SdConvert.GetEnum. The string
            /// written to StatusStr must therefore be one that call maps to a member here.
            /// </summary>
            public enum Status
            {
                NotRun,
                Running,
                Canceled,
                Completed, // Entire exe task completed even if not all succeeded
                Error, // Entire exe task had some failure error
                Skipped, // Skipped as a condition to not run

                /// <summary>
                /// The members from here on split failures into finer outcomes than the general
                /// Error value above.
                /// </summary>
                ErrorNotEnoughInfo, // The task would have failed, so it didn't even attempt
                ErrorExceptionReported,
                ErrorExceptionNotReported,
            }
        }

        /// <summary>
        /// Primary key, so Realm keeps at most one SdCmd for each Id value.
        /// </summary>
        [PrimaryKey]
        [DoNotNotify]
        [Preserve]
        public string Id { get; set; }

        /// <summary>
        /// Do not allow null values
        /// </summary>
        [DoNotNotify]
        [Preserve]
        public DateTimeOffset Started { get; set; }

        /// <summary>
        /// Do not allow null values
        /// </summary>
        [DoNotNotify]
        [Preserve]
        public DateTimeOffset Completed { get; set; }

        [DoNotNotify]
        [Preserve]
        public int QueueOrder { get; set; }

        [DoNotNotify]
        [Preserve]
        public string Name { get; set; }

        [DoNotNotify]
        [Preserve]
        public string NameSpace { get; set; }

        [DoNotNotify]
        [Preserve]
        public string ProductShortNameStr { get; set; }
        public ProductName.ProductShortName ProductShortName =>
            SdConvert.GetEnum<ProductName.ProductShortName>(ProductShortNameStr);

        [DoNotNotify]
        [Preserve]
        public int ScanId { get; set; }

        [DoNotNotify]
        [Preserve]
        public long Seconds { get; set; }

        [DoNotNotify]
        [Preserve]
        public string StatusStr { get; set; }
        /// <summary>
        /// Has no setter, so it is computed from StatusStr on each access and not persisted. Realm
        /// queries must filter on StatusStr instead.
        /// </summary>
        public Enums.Status Status =>
            SdConvert.GetEnum<Enums.Status>(StatusStr);

        [DoNotNotify]
        [Preserve]
        public string CompletedMessage { get; set; }

        [DoNotNotify]
        [Preserve]
        public string CompletedStatus { get; set; }

        [DoNotNotify]
        [Preserve]
        public string Unique { get; set; }

        [DoNotNotify]
        [Preserve]
        public string Source { get; set; }

        [DoNotNotify]
        [Preserve]
        public string InitialTitle { get; set; }

    }

    /// <summary>
    /// Temporary: Immediately deleted after updates
    /// </summary>
    public sealed class SdCmdCompletedCache : IRealmObjectCache
    {

        public string Id { get; set; }

        public bool IsDbUpdated { get; set; }

        public DateTimeOffset Created { get; set; }

        public long Seconds { get; set; }

        public string StatusStr { get; set; }

        public string CompletedMessage { get; set; }

        public string CompletedStatus { get; set; }

        /// <summary>
        /// Copies all seven values into a new, unmanaged SdCmdCompleted that still has to be added
        /// to a Realm.
        /// </summary>
        public RealmObject Create() => new SdCmdCompleted
        {
            Id = Id,
            IsDbUpdated = IsDbUpdated,
            Created = Created,
            Seconds = Seconds,
            StatusStr = StatusStr,
            CompletedMessage = CompletedMessage,
            CompletedStatus = CompletedStatus,
        };

    }

    /// <summary>
    /// Temporary: Immediately deleted after updates
    /// </summary>
    [Preserve(AllMembers = true, Conditional = false)]
    public sealed class SdCmdCompleted : RealmObject
    {
        /// <summary>
        /// Indexed but not a primary key, so several completion rows can share one Id.
        /// </summary>
        [Indexed]
        [DoNotNotify]
        [Preserve]
        public string Id { get; set; }

        /// <summary>
        /// Indexed so rows can be looked up by this flag without scanning every completion row.
        /// </summary>
        [Indexed]
        [DoNotNotify]
        [Preserve]
        public bool IsDbUpdated { get; set; }

        /// <summary>
        /// Do not allow null values
        /// </summary>
        [DoNotNotify]
        [Preserve]
        public DateTimeOffset Created { get; set; }

        [DoNotNotify]
        [Preserve]
        public long Seconds { get; set; }

        [DoNotNotify]
        [Preserve]
        public string StatusStr { get; set; }
        /// <summary>
        /// Uses SdCmd's Status enum, so completion rows and command rows read the same status
        /// strings the same way.
        /// </summary>
        public SdCmd.Enums.Status Status =>
            SdConvert.GetEnum<SdCmd.Enums.Status>(StatusStr);

        [DoNotNotify]
        [Preserve]
        public string CompletedMessage { get; set; }

        [DoNotNotify]
        [Preserve]
        public string CompletedStatus { get; set; }

    }

    /// <summary>
    /// Carries only a Name, which Create copies into a new SdCmdLineArg.
    /// </summary>
    public sealed class SdCmdLineArgCache : IRealmObjectCache
    {
        public string Name { get; set; }
        public RealmObject Create() => new SdCmdLineArg { Name = Name };

    }
}
