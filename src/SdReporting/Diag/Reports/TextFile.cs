// Missing piece: reads a collected text file back out of the archive by its original path.
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Realms;

namespace Diag.Reports
{
    internal static class TextFile
    {
        /// <summary>
        /// The archive entry of a collected file is found by the id made from its full path and
        /// the platform. False when the file was not archived or cannot be read.
        /// </summary>
        internal static bool TryReadToStr(string path, IDbReader dbReader, ISdFile sdFile, out string text)
        {
            text = null;
            if (string.IsNullOrEmpty(path))
                return false;

            try
            {
                string dbId = path.Sha256OsId(dbReader.PlatformId);
                SdArchive archive = dbReader.All<SdArchive>().Filter("DatabaseTypeId == $0", dbId).FirstOrDefault();
                if (archive == null)
                    return false;

                text = sdFile.ArchiveReader.Read(archive.ArchivePath, true);
                return text != null;
            }
            catch (Exception e)
            {
                LogFile.Current.Write(e);
                return false;
            }
        }
    }
}
