using Diag.Archive;
using Diag.Lib;

namespace Diag
{
    public partial class ArchiveFile
    {
        /// <summary>
        /// The SdArchive id of a file archived from the file system: its path in the archive
        /// (under FileSystem/) hashed for the platform, as the collectors key SdArchive records.
        /// </summary>
        public static string CreateSdArchiveId(string file, SdOs.PlatformId platformId)
            => new ArchiveFile(file, ProductName.ProductShortName.None).PathInArchive.Sha256OsId(platformId);

        /// <summary>
        /// Writes the file into the archive under FileSystem/ and returns its SdArchive id.
        /// </summary>
        public static string AddFromSystem(Sdz3File sdz3File, ProductName.ProductShortName productShortName, string file, SdOs.PlatformId platformId)
        {
            var item = new ArchiveFile(file, productShortName);
            sdz3File.Write(item);
            return item.PathInArchive.Sha256OsId(platformId);
        }
    }
}
