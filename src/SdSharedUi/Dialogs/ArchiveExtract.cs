using Diag.Database.Models.DalreLin;
using Diag.Ui.CustomControls;
using Diag.Ui.Lib;
using System.IO;
namespace Diag.Ui.Dialogs
{
    /// <summary>
    /// Describes one file to extract; which of SdArchive, SdArchiveUi or the filename is set
    /// depends on the constructor used, and ExtractAs records which.
    /// </summary>
    public class ArchiveExtract
    {
        public enum ExtractType { NotCollected, SdArchive, SdArchiveUi, SdArchiveFile }
        private readonly string _filename;

        public ExtractType ExtractAs { get; private set; }
        /// <summary>
        /// Used when extracting the same type of sdbz files
        /// </summary>
        public SdArchive SdArchive { get; }
        /// <summary>
        /// Used when extracting an archive file in the Tree.
        /// </summary>
        public SdArchiveUi SdArchiveUi { get; }

        /// <summary>
        /// The dialog counts any non-empty error text as a failed file.
        /// </summary>
        public bool IsExtractError => !System.ExtensionMethods.IsNullOrEmpty(ExtractError);  // True if ExtractError is not null or empty string
        public string ExtractError { get; set; }
        public bool IsFullArchiveDir { get; set; }
        /// <summary>
        /// Determines if the file was collected in the archive collection.  Note that archive recipes can be not collected.
        /// </summary>
        public bool IsCollected => ExtractAs != ExtractType.NotCollected;
        /// <summary>
        /// The full archive filename including its directory path and filename extension.
        /// </summary>
        public string ArchiveFilename => GetArchiveFilename();
        /// <summary>
        /// Determines if encrypted files needs to be extracted with the decryption engine.
        /// </summary>
        public bool IsEncrypted { get; set; }

        /// <summary>
        /// The path of the file within the archive.
        /// </summary>
        public string ArchivePath => GetArchivePath();
        /// <summary>
        /// The file size of the archive file.
        /// </summary>
        public long ArchiveFileSize => GetArchiveFileSize();

        #region Constructors
        /// <summary>
        /// This is to be used when extracting the same type of archive type files.  For instance, 
        /// the typical scenario is collecting the same files as extracted.  So when the archive 
        /// file is "Diagnostics" we extract all "Diagnostics" file types, etc.
        /// </summary>
        /// <param name="sdArchive"></param>
        public ArchiveExtract(SdArchive sdArchive)
        {
            SdArchive = sdArchive;
            ExtractAs = ExtractType.SdArchive;
        }

        /// <summary>
        /// Use this when extracting archive files selected from the tree - so we extract different types of sdbz files from the tree.
        /// </summary>
        /// <param name="sdArchiveUi"></param>
        public ArchiveExtract(SdArchiveUi sdArchiveUi)
        {
            SdArchiveUi = sdArchiveUi;
            ExtractAs = ExtractType.SdArchiveUi;
        }

        /// <summary>
        /// Use with NotCollected or SdArchiveFile; passing SdArchive or SdArchiveUi here leaves
        /// those properties null and the getters below would dereference null.
        /// </summary>
        public ArchiveExtract(string filename, ExtractType extractAs)
        {
            _filename = filename;
            ExtractAs = extractAs;
        }
        #endregion

        /// <summary>
        /// Each case reads only the source its constructor set, so ExtractAs must match the
        /// constructor used.
        /// </summary>
        private string GetArchiveFilename()
        {
            switch (ExtractAs)
            {
                case ExtractType.NotCollected:
                    return Path.GetFileName(_filename);
                case ExtractType.SdArchive:
                    return SdArchive.GetFileName();
                case ExtractType.SdArchiveFile:
                    return ArchiveReader.GetFileName(_filename);
                case ExtractType.SdArchiveUi:
                    return SdArchiveUi.SdArchive.GetFileName();
                default:
                    return string.Empty;
            }
        }

        private string GetArchivePath()
        {
            switch (ExtractAs)
            {
                // An empty path is what makes the extractor report an error for this entry instead
                // of reading it.
                case ExtractType.NotCollected:
                    return string.Empty;
                case ExtractType.SdArchive:
                    return SdArchive.ArchivePath;
                case ExtractType.SdArchiveFile:
                    return _filename;
                case ExtractType.SdArchiveUi:
                    return SdArchiveUi.SdArchive.ArchivePath;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// SdArchiveFile has no size source and falls to the default of 0, same as NotCollected.
        /// </summary>
        private long GetArchiveFileSize()
        {
            switch (ExtractAs)
            {
                case ExtractType.NotCollected:
                    return 0;
                case ExtractType.SdArchive:
                    return SdArchive.FsFileSize;
                case ExtractType.SdArchiveUi:
                    return SdArchiveUi.SdArchive.FsFileSize;
                default:
                    return 0;
            }
        }
    }
}
