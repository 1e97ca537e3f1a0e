/*
 * Describes scanned archive files for Realm storage in three shapes. SdArchiveCache is a plain
 * holder whose Create builds a new SdArchive with every field copied. SdArchive is the persisted
 * Realm object. SdArchiveNonDb copies a subset of an SdArchive back into a plain object.
 * SdArchiveErrorCache does the same Create step for SdArchiveError records. Enum-valued attributes
 * are stored as strings and turned into enums on read through SdConvert.GetEnum, and path helpers
 * derive names from ArchivePath by removing the "FileSystem/" segment.
 */
using System;

namespace Diag.Database.Models.DalreLin
{
    /// <summary>
    /// Plain, non-Realm copy of the fields needed to locate and decode an archive; it carries no
    /// Id, database, directory, timestamp or product data.
    /// </summary>
    public sealed class SdArchiveNonDb
    {
        public string ArchivePath { get; set; }
        public string Path { get; set; }
        public string Name { get; set; }
        public string Extension { get; set; }

        public string EncodingTypeStr { get; set; }
        /// <summary>
        /// Parsed from EncodingTypeStr on every read, so changing the string changes this value;
        /// FormatType below works the same way.
        /// </summary>
        public SdArchiveEncoding EncodingType => Lib.SdConvert.GetEnum<SdArchiveEncoding>(EncodingTypeStr);

        public string FormatTypeStr { get; set; }
        public SdArchiveFormat FormatType => Lib.SdConvert.GetEnum<SdArchiveFormat>(FormatTypeStr);

        public bool IsEncrypted { get; set; }

        public SdArchiveNonDb() {}

        /// <summary>
        /// Reads the seven values once at construction, so later changes to sdArchive are not
        /// reflected here; a null sdArchive throws NullReferenceException on the first access.
        /// </summary>
        public SdArchiveNonDb(SdArchive sdArchive)
        {
            ArchivePath = sdArchive.ArchivePath;
            Path = sdArchive.Path;
            Name = sdArchive.Name;
            Extension = sdArchive.Extension;
            EncodingTypeStr = sdArchive.EncodingTypeStr;
            FormatTypeStr = sdArchive.FormatTypeStr;
            IsEncrypted = sdArchive.IsEncrypted;
        }
    }

    /// <summary>
    /// Unmanaged staging form of SdArchive: values are set freely here, then Create produces the
    /// Realm object to be added.
    /// </summary>
    public sealed class SdArchiveCache : IRealmObjectCache
    {
        public string Id { get; set; }
        public bool IsDbUpdated { get; set; }
        public string ArchivePath { get; set; }
        public string Path { get; set; }
        public string Name { get; set; }
        public string Extension { get; set; }
        public bool IsTransformed { get; set; }

        public string EncodingTypeStr { get; set; }
        public string FormatTypeStr { get; set; }
        public string DatabaseTypeStr { get; set; }

        public string DatabaseTypeId { get; set; }
        public string DirId { get; set; }

        public DateTimeOffset FsFileCreated { get; set; }
        public DateTimeOffset FsFileModified { get; set; }
        public long FsFileSize { get; set; }

        public bool IsEncrypted { get; set; }
        public bool IsArchiveError { get; set; }

        public string ProductShortNameStr { get; set; }
        public string FamilyShortNameStr { get; set; }

        public string Source { get; set; }

        /// <summary>
        /// Builds a new SdArchive that has not yet been added to a Realm, with all twenty fields
        /// copied one to one; a field added to SdArchive must also be added to this class and here,
        /// or it will stay at its default.
        /// </summary>
        public Realms.RealmObject Create()
        {
            return new SdArchive
            {
                Id = Id,
                IsDbUpdated = IsDbUpdated,
                ArchivePath = ArchivePath,
                Path = Path,
                Name = Name,
                Extension = Extension,
                IsTransformed = IsTransformed,
                EncodingTypeStr = EncodingTypeStr,
                FormatTypeStr = FormatTypeStr,
                DatabaseTypeStr = DatabaseTypeStr,
                DatabaseTypeId = DatabaseTypeId,
                DirId = DirId,
                FsFileCreated = FsFileCreated,
                FsFileModified = FsFileModified,
                FsFileSize = FsFileSize,
                IsEncrypted = IsEncrypted,
                IsArchiveError = IsArchiveError,
                ProductShortNameStr = ProductShortNameStr,
                FamilyShortNameStr = FamilyShortNameStr,
                Source = Source
            };
        }
    }

    /// <summary>
    /// AllMembers keeps every member through linking so Realm can still map them.
    /// </summary>
    [Realms.Preserve(AllMembers = true)]
    public sealed class SdArchive : Realms.RealmObject
    {
        /// <summary>
        /// As the primary key, Id must be distinct for each stored archive; DoNotNotify excludes
        /// these properties from the change notifications that PropertyChanged weaving would
        /// otherwise add.
        /// </summary>
        [Realms.PrimaryKey]
        [Realms.Preserve]
        [PropertyChanged.DoNotNotify]
        public string Id { get; set; }

        /// <summary>
        /// Indexing this flag and the type, directory and product strings below speeds up equality
        /// queries that filter on them.
        /// </summary>
        [Realms.Indexed]
        [PropertyChanged.DoNotNotify]
        [Realms.Preserve]
        public bool IsDbUpdated { get; set; }

        [PropertyChanged.DoNotNotify]
        [Realms.Preserve]
        public string ArchivePath { get; set; }

        [PropertyChanged.DoNotNotify]
        [Realms.Preserve]
        public string Path { get; set; }

        [PropertyChanged.DoNotNotify]
        [Realms.Preserve]
        public string Name { get; set; }

        [PropertyChanged.DoNotNotify]
        [Realms.Preserve]
        public string Extension { get; set; }

        [PropertyChanged.DoNotNotify]
        [Realms.Preserve]
        public bool IsTransformed { get; set; }

        [Realms.Indexed]
        [PropertyChanged.DoNotNotify]
        [Realms.Preserve]
        public string EncodingTypeStr { get; set; }
        /// <summary>
        /// Getter-only properties like this one are not persisted by Realm; only the backing string
        /// is stored.
        /// </summary>
        public SdArchiveEncoding EncodingType => Lib.SdConvert.GetEnum<SdArchiveEncoding>(EncodingTypeStr);

        [PropertyChanged.DoNotNotify]
        [Realms.Preserve]
        public string FormatTypeStr { get; set; }
        public SdArchiveFormat FormatType => Lib.SdConvert.GetEnum<SdArchiveFormat>(FormatTypeStr);

        [Realms.Indexed]
        [PropertyChanged.DoNotNotify]
        [Realms.Preserve]
        public string DatabaseTypeStr { get; set; }
        public SdArchiveDatabaseType DatabaseType => Lib.SdConvert.GetEnum<SdArchiveDatabaseType>(DatabaseTypeStr);

        [Realms.Indexed]
        [PropertyChanged.DoNotNotify]
        [Realms.Preserve]
        public string DatabaseTypeId { get; set; }
        [Realms.Indexed]
        [PropertyChanged.DoNotNotify]
        [Realms.Preserve]
        public string DirId { get; set; }

        [PropertyChanged.DoNotNotify]
        [Realms.Preserve]
        public DateTimeOffset FsFileCreated { get; set; }
        [PropertyChanged.DoNotNotify]
        [Realms.Preserve]
        public DateTimeOffset FsFileModified { get; set; }
        [PropertyChanged.DoNotNotify]
        [Realms.Preserve]
        public long FsFileSize { get; set; }

        [PropertyChanged.DoNotNotify]
        [Realms.Preserve]
        public bool IsEncrypted { get; set; }

        [PropertyChanged.DoNotNotify]
        [Realms.Preserve]
        public bool IsArchiveError { get; set; }

        [Realms.Indexed]
        [PropertyChanged.DoNotNotify]
        [Realms.Preserve]
        public string ProductShortNameStr { get; set; }
        public ProductName.ProductShortName ProductShortName => Lib.SdConvert.GetEnum<ProductName.ProductShortName>(ProductShortNameStr);

        [Realms.Indexed]
        [PropertyChanged.DoNotNotify]
        [Realms.Preserve]
        public string FamilyShortNameStr { get; set; }
        public FamilyName.FamilyShortName FamilyShortName => Lib.SdConvert.GetEnum<FamilyName.FamilyShortName>(FamilyShortNameStr);

        [PropertyChanged.DoNotNotify]
        [Realms.Preserve]
        public string Source { get; set; }

        public SdArchive() {}

        /// <summary>
        /// Takes only the creation and last-write times from fileInfo, converting the local
        /// DateTime values to DateTimeOffset with the local offset; FsFileSize, the path fields and
        /// Id are left for the caller to set.
        /// </summary>
        public SdArchive(System.IO.FileInfo fileInfo)
        {
            FsFileCreated = fileInfo.CreationTime;
            FsFileModified = fileInfo.LastWriteTime;
        }

        /// <summary>
        /// Returns an unmanaged copy holding the same twenty values, which can be read or changed
        /// without touching the stored object.
        /// </summary>
        public SdArchive Clone()
        {
            return new SdArchive
            {
                Id = Id,
                IsDbUpdated = IsDbUpdated,
                ArchivePath = ArchivePath,
                IsTransformed = IsTransformed,
                EncodingTypeStr = EncodingTypeStr,
                FormatTypeStr = FormatTypeStr,
                DatabaseTypeStr = DatabaseTypeStr,
                DatabaseTypeId = DatabaseTypeId,
                DirId = DirId,
                IsEncrypted = IsEncrypted,
                IsArchiveError = IsArchiveError,
                FsFileCreated = FsFileCreated,
                FsFileModified = FsFileModified,
                FsFileSize = FsFileSize,
                Path = Path,
                ProductShortNameStr = ProductShortNameStr,
                FamilyShortNameStr = FamilyShortNameStr,
                Name = Name,
                Extension = Extension,
                Source = Source,
            };
        }

        /// <summary>
        /// Strips every "FileSystem/" occurrence from ArchivePath and splits the rest at its last
        /// '/' with BisectAtLast, discarding the out part. For example, "FileSystem/data/a.log"
        /// becomes "data/a.log" before the split. Throws if ArchivePath is null.
        /// </summary>
        public string GetFilePath()
        {
            return ArchivePath.Replace("FileSystem/", string.Empty).BisectAtLast('/', false, out string _);
        }

        public string GetFileName()
        {
            return GetFileName(ArchivePath);
        }

        public string GetFullFileName()
        {
            return GetFullFileName(ArchivePath);
        }

        /// <summary>
        /// These static overloads derive names from a raw archive path without needing an SdArchive
        /// instance; the instance methods above pass ArchivePath to them.
        /// </summary>
        internal static string GetFileName(string archivePath)
        {
            return ArchiveReader.GetFileName(archivePath);
        }

        /// <summary>
        /// Replace removes "FileSystem/" anywhere in the string, not only at the start.
        /// </summary>
        internal static string GetFullFileName(string archivePath)
        {
            return archivePath.Replace("FileSystem/", string.Empty);
        }
    }

    /// <summary>
    /// Staging form of an archive error record; Create copies all five values into a new
    /// SdArchiveError.
    /// </summary>
    public sealed class SdArchiveErrorCache : IRealmObjectCache
    {
        public string Id { get; set; }
        public string Error { get; set; }
        public string Filename { get; set; }
        public string File { get; set; }
        public string ProductShortNameStr { get; set; }

        public Realms.RealmObject Create()
        {
            return new SdArchiveError
            {
                Id = Id,
                Error = Error,
                Filename = Filename,
                File = File,
                ProductShortNameStr = ProductShortNameStr,
            };
        }
    }
}
