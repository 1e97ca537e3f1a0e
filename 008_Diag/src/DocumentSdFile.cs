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

        // The names UserData uses: no type asked for, a database file alone, an archive opened
        // without its database, and an archive with its database.
        NotSet = BasedOnArchive,
        Realm = DatabaseFile,
        ArchiveReadOnly = ArchiveFiles,
        ArchiveReadWrite = DatabaseAndArchiveFiles,
    }
}
