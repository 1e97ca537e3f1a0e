using System;

using Diag.Database;

namespace Diag
{
    /// <summary>
    /// Describes one opened diagnostic source: its archive, database file, decryption key and
    /// private temp folder.
    /// </summary>
    public interface ISdFile
    {
        ArchiveReader ArchiveReader { get; }
        IDbFile DbFile { get; }
        DecryptionKey DecryptionKey { get; }
        SdFileTempFolder PrivateTemp { get; }
        SdFileType SdFileType { get; }
        string Source { get; }
        string SourceExtracted { get; }
        bool IsSourceExtracted { get; }
        Version Version { get; }
    }

    /// <summary>
    /// DatabaseAndArchiveFiles is DatabaseFile | ArchiveFiles (1 | 2 = 3). BasedOnArchive is 0, so
    /// HasFlag(BasedOnArchive) is always true.
    /// </summary>
    [Flags]
    public enum SdFileType
    {
        BasedOnArchive = 0,
        DatabaseFile = 1,
        ArchiveFiles = 2,
        DatabaseAndArchiveFiles = 3,

        // What a source holds, under the names the opening code and the status bar use: a
        // realm file alone is database only, an archive opened read-only is files only, an
        // archive with its realm loaded is both. Unknown (0) is a source that did not open.
        NotSet = BasedOnArchive,
        Unknown = BasedOnArchive,
        Realm = DatabaseFile,
        DbOnly = DatabaseFile,
        ArchiveReadOnly = ArchiveFiles,
        Sdz3Only = ArchiveFiles,
        ArchiveReadWrite = DatabaseAndArchiveFiles,
        /// <summary>
        /// Asked for when opening a .sdz3 file: the archive with its realm.
        /// </summary>
        Sdz3File = DatabaseAndArchiveFiles,

        // What a page needs (PageViewModel.ForSdFileType): a page shows when the source has all
        // of its flags, and a page needing 0 always shows.
        DalreLinDatabase = DatabaseFile,
        Previous = DatabaseFile,
        Installed = DatabaseFile,
        sdt = DatabaseFile,
        SupportData = ArchiveFiles,
        ProductData = DatabaseAndArchiveFiles,
        Cod = BasedOnArchive,
        User = BasedOnArchive,
    }
}
