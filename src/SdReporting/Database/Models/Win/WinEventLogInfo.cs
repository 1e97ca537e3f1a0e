/*
 * Holds the descriptive settings of an event log, such as its file path, size limits, mode, record
 * counts and timestamps, in two forms. WinEventLogInfoCache is a plain object with auto-properties
 * that can be filled without touching a realm. Its Create method copies every value into a fresh,
 * unmanaged WinEventLogInfo. That realm object uses the same dual-path accessors as the entry
 * model: backing fields plus PropertyChanged before it is added, and realm reads and writes
 * afterwards. WinEventLogInfo declares no primary key and no indexes, so no single property
 * identifies a stored record.
 */
using PropertyChanged;
using Realms;
using System;

namespace Diag.Database.Models.Win
{
    /// <summary>
    /// Implementing IRealmObjectCache lets this holder be handled as a generic source of realm
    /// objects through its Create method.
    /// </summary>
    public sealed class WinEventLogInfoCache : IRealmObjectCache
    {
        /// <summary>
        /// These are ordinary auto-properties with no realm access and no change notifications.
        /// Setting them has no effect on any WinEventLogInfo already produced by Create.
        /// </summary>
        public DateTimeOffset CreationTime { get; set; }
        public string FilePath { get; set; }
        public long FileSize { get; set; }
        public bool IsClassicLog { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsLogFull { get; set; }
        public string Isolation { get; set; }
        public DateTimeOffset LastAccessTime { get; set; }
        public DateTimeOffset LastWriteTime { get; set; }
        public long MaxSizeInBytes { get; set; }
        public string Mode { get; set; }
        public string Name { get; set; }
        public long OldestRecordNumber { get; set; }
        public long RecordCount { get; set; }
        public string Type { get; set; }

        /// <summary>
        /// Every call builds a new, unmanaged WinEventLogInfo, copying all fifteen properties one
        /// to one. For example, a cache holding Name "System" and RecordCount 10 yields an object
        /// whose getters return "System" and 10 from its fields. The result is not in any realm
        /// until a caller adds it. Repeated calls give separate instances, and string properties
        /// hold the same string references as the cache.
        /// </summary>
        public RealmObject Create() => new WinEventLogInfo()
        {
            CreationTime = CreationTime,
            FilePath = FilePath,
            FileSize = FileSize,
            IsClassicLog = IsClassicLog,
            IsEnabled = IsEnabled,
            IsLogFull = IsLogFull,
            Isolation = Isolation,
            LastAccessTime = LastAccessTime,
            LastWriteTime = LastWriteTime,
            MaxSizeInBytes = MaxSizeInBytes,
            Mode = Mode,
            Name = Name,
            OldestRecordNumber = OldestRecordNumber,
            RecordCount = RecordCount,
            Type = Type
        };
    }

    /// <summary>
    /// Preserve on all members keeps the accessors and constructor through linking, since Realm
    /// reaches them by reflection.
    /// </summary>
    [Preserve(AllMembers = true)]
    public sealed class WinEventLogInfo : RealmObject
    {
        /// <summary>
        /// These fields back the properties only while the object is unmanaged. The object
        /// initializer in WinEventLogInfoCache.Create fills them through the setters.
        /// </summary>
        private DateTimeOffset creationTime;
        private string filePath;
        private long fileSize;
        private bool isClassicLog;
        private bool isEnabled;
        private bool isLogFull;
        private string isolation;
        private DateTimeOffset lastAccessTime;
        private DateTimeOffset lastWriteTime;
        private long maxSizeInBytes;
        private string mode;
        private string name;
        private long oldestRecordNumber;
        private long recordCount;
        private string type;

        /// <summary>
        /// Like every property here, CreationTime opts out of woven notifications, because its
        /// setter raises PropertyChanged by hand on the unmanaged path.
        /// </summary>
        [DoNotNotify]
        public DateTimeOffset CreationTime
        {
            // A managed object reads the stored DateTimeOffset from the realm by name, while an
            // unmanaged one returns the field.
            get => IsManaged ? (DateTimeOffset)GetValue(nameof(CreationTime)) : creationTime;
            // Only the unmanaged branch raises PropertyChanged. On the managed branch the value
            // goes straight to the realm through SetValue, with no event raised in this code.
            set { if (IsManaged) SetValue(nameof(CreationTime), value); else { creationTime = value; RaisePropertyChanged(nameof(CreationTime)); } }
        }
        [DoNotNotify]
        public string FilePath
        {
            get => IsManaged ? (string)GetValue(nameof(FilePath)) : filePath;
            set { if (IsManaged) SetValue(nameof(FilePath), value); else { filePath = value; RaisePropertyChanged(nameof(FilePath)); } }
        }
        [DoNotNotify]
        public long FileSize
        {
            get => IsManaged ? (long)GetValue(nameof(FileSize)) : fileSize;
            set { if (IsManaged) SetValue(nameof(FileSize), value); else { fileSize = value; RaisePropertyChanged(nameof(FileSize)); } }
        }
        [DoNotNotify]
        public bool IsClassicLog
        {
            get => IsManaged ? (bool)GetValue(nameof(IsClassicLog)) : isClassicLog;
            set { if (IsManaged) SetValue(nameof(IsClassicLog), value); else { isClassicLog = value; RaisePropertyChanged(nameof(IsClassicLog)); } }
        }
        [DoNotNotify]
        public bool IsEnabled
        {
            get => IsManaged ? (bool)GetValue(nameof(IsEnabled)) : isEnabled;
            set { if (IsManaged) SetValue(nameof(IsEnabled), value); else { isEnabled = value; RaisePropertyChanged(nameof(IsEnabled)); } }
        }
        [DoNotNotify]
        public bool IsLogFull
        {
            get => IsManaged ? (bool)GetValue(nameof(IsLogFull)) : isLogFull;
            set { if (IsManaged) SetValue(nameof(IsLogFull), value); else { isLogFull = value; RaisePropertyChanged(nameof(IsLogFull)); } }
        }
        [DoNotNotify]
        public string Isolation
        {
            get => IsManaged ? (string)GetValue(nameof(Isolation)) : isolation;
            set { if (IsManaged) SetValue(nameof(Isolation), value); else { isolation = value; RaisePropertyChanged(nameof(Isolation)); } }
        }
        [DoNotNotify]
        public DateTimeOffset LastAccessTime
        {
            get => IsManaged ? (DateTimeOffset)GetValue(nameof(LastAccessTime)) : lastAccessTime;
            set { if (IsManaged) SetValue(nameof(LastAccessTime), value); else { lastAccessTime = value; RaisePropertyChanged(nameof(LastAccessTime)); } }
        }
        [DoNotNotify]
        public DateTimeOffset LastWriteTime
        {
            get => IsManaged ? (DateTimeOffset)GetValue(nameof(LastWriteTime)) : lastWriteTime;
            set { if (IsManaged) SetValue(nameof(LastWriteTime), value); else { lastWriteTime = value; RaisePropertyChanged(nameof(LastWriteTime)); } }
        }
        [DoNotNotify]
        public long MaxSizeInBytes
        {
            get => IsManaged ? (long)GetValue(nameof(MaxSizeInBytes)) : maxSizeInBytes;
            set { if (IsManaged) SetValue(nameof(MaxSizeInBytes), value); else { maxSizeInBytes = value; RaisePropertyChanged(nameof(MaxSizeInBytes)); } }
        }
        [DoNotNotify]
        public string Mode
        {
            get => IsManaged ? (string)GetValue(nameof(Mode)) : mode;
            set { if (IsManaged) SetValue(nameof(Mode), value); else { mode = value; RaisePropertyChanged(nameof(Mode)); } }
        }
        [DoNotNotify]
        public string Name
        {
            get => IsManaged ? (string)GetValue(nameof(Name)) : name;
            set { if (IsManaged) SetValue(nameof(Name), value); else { name = value; RaisePropertyChanged(nameof(Name)); } }
        }
        /// <summary>
        /// OldestRecordNumber and RecordCount are both stored as long, so any 64-bit count fits
        /// without overflow.
        /// </summary>
        [DoNotNotify]
        public long OldestRecordNumber
        {
            get => IsManaged ? (long)GetValue(nameof(OldestRecordNumber)) : oldestRecordNumber;
            set { if (IsManaged) SetValue(nameof(OldestRecordNumber), value); else { oldestRecordNumber = value; RaisePropertyChanged(nameof(OldestRecordNumber)); } }
        }
        [DoNotNotify]
        public long RecordCount
        {
            get => IsManaged ? (long)GetValue(nameof(RecordCount)) : recordCount;
            set { if (IsManaged) SetValue(nameof(RecordCount), value); else { recordCount = value; RaisePropertyChanged(nameof(RecordCount)); } }
        }
        [DoNotNotify]
        public string Type
        {
            get => IsManaged ? (string)GetValue(nameof(Type)) : type;
            set { if (IsManaged) SetValue(nameof(Type), value); else { type = value; RaisePropertyChanged(nameof(Type)); } }
        }


        /// <summary>
        /// The public parameterless constructor is the one Realm uses to create instances when
        /// loading records, and the cache's Create method calls it as well.
        /// </summary>
        [Preserve]
        public WinEventLogInfo() : base() { }
    }
}
