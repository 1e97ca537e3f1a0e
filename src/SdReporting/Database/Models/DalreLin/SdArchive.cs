/*
 * Defines the codes for an archived item's format, database type and text encoding. Each enum
 * lists its canonical values first and then alias names that map onto those same numbers, so
 * several spellings share one stored value.
 */
using Diag.Database.Models.Win;
using Diag.Database.Models.FileSystem;

namespace Diag.Database.Models.DalreLin
{
    public enum SdArchiveFormat
    {
        Unknown = 0,
        Binary = 1,
        Html = 2,
        Json = 3,
        Sqlite = 4,
        Text = 5,
        Xml = 6,
        Zip = 7,
        SevenZip = 8,
        TarBz2 = 9,
        SyvenorSasGzip = 10,
        Sql = 11,
        // Names the callers use for the same formats.
        Bin = Binary,
        /// <summary>
        /// An alias is only another name for the same number, so Raw, File and Hex all store 1, and
        /// ToString on 1 may return any of Binary's names.
        /// </summary>
        Raw = Binary,
        File = Binary,
        BinaryDataGzFile = Binary,
        Hex = Binary,
        AsText = Text,
        PlainText = Text,
        TextFile = Text,
        Text7 = Text,
        TXT = Text,
        HTML = Html,
        XML = Xml,
    }

    public enum SdArchiveDatabaseType
    {
        None = 0,
        FsFile = 1,
        TraceSession = 2,
        Text = 3,
        SdArchive = 4,
        // Names the callers use for the same types.
        NA = None,
        FileSystem = FsFile,
    }

    public enum SdArchiveEncoding
    {
        Unknown = 0,
        Binary = 1,
        ASCII = 2,
        ANSI = 3,
        UTF8 = 4,
        Unicode = 5,
        MBCS = 6,
        Europ = 7,
        // Names the callers use for the same encodings.
        Auto = Unknown,
        /// <summary>
        /// Auto maps to Unknown, so both names store 0, which is also the default value.
        /// </summary>
        Ascii = ASCII,
        AsciiNoBom = ASCII,
        Ansi = ANSI,
        Utf8 = UTF8,
    }
}
