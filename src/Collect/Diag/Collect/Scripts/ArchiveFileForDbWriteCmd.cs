/*
 * Archives files on behalf of a DbWriteCmd. ArchiveFile builds the SdArchive row through
 * CreateSdArchiveCache, queues it, writes the file into the run's sdz3 archive, and then queues a
 * group row for each group and a view for each view. Every row goes into the command's queue, so
 * they are written together with the command's other output. ArchiveCmdFiles reuses
 * CreateSdArchiveCache for its renamed files.
 */
using System.Collections.Generic;
using System.IO;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Diag.Script;

namespace Diag.Collect.Scripts
{
    /// <summary>
    /// Archives files for a DbWriteCmd: each file goes into the run's sdz3 archive under
    /// FileSystem/, with its SdArchive row, its archive groups and its views queued on the command.
    /// </summary>
    public class ArchiveFileForDbWriteCmd
    {
        private readonly DbWriteCmd _dbWriteCmd;
        private readonly UserData _userData;
        private readonly Os.FileSystem.File _file;

        public ArchiveFileForDbWriteCmd(DbWriteCmd dbWriteCmd, UserData userData)
        {
            _dbWriteCmd = dbWriteCmd;
            _userData = userData;
            // Used only when isFsFileCollected is set, to add the FsFile and FsDir rows.
            _file = new Os.FileSystem.File(dbWriteCmd);
        }

        /// <summary>
        /// isFsFileCollected also records the file and its folders as FsFile/FsDir rows, marked as
        /// archived.
        /// </summary>
        public void ArchiveFile(string file, ArchiveDbInfo archiveDbInfo, ISdFile sdFile,
            ProductName.ProductShortName productShortName, bool isFsFileCollected = false)
        {
            // The platform is taken from the sdFile's database, so every Id below is derived for
            // that platform.
            var platformId = sdFile.DbFile.PlatformId;
            var archiveFile = new Diag.ArchiveFile(file, productShortName);
            var archiveCache = CreateSdArchiveCache(archiveFile, file, archiveDbInfo, productShortName, platformId,
                _dbWriteCmd.CreateUniqueName());

            // Queued before the write, so the row exists even if writing to the archive throws
            // afterwards.
            _dbWriteCmd.Enqueue(archiveCache);
            _userData.Sdz3File.Write(archiveFile, _dbWriteCmd);

            // Null Groups or Views count as empty.
            foreach (var group in archiveDbInfo.Groups ?? new List<string>())
            {
                _dbWriteCmd.Enqueue(new SdArchiveGroupCache { SdArchiveId = archiveCache.Id, GroupName = group });
            }

            foreach (var view in archiveDbInfo.Views ?? new List<ViewArchiveFiles>())
            {
                // Each view gets this file's path in the archive, which ties the view to the file.
                _dbWriteCmd.Enqueue(view.Create(_dbWriteCmd.SdCmdId, archiveFile.PathInArchive, sdFile));
            }

            if (isFsFileCollected)
            {
                _file.CollectWithDir(file, true, platformId);
            }
        }

        /// <summary>
        /// Builds the row without queuing it; the caller decides where it goes and supplies the
        /// Source.
        /// </summary>
        internal static SdArchiveCache CreateSdArchiveCache(Diag.ArchiveFile archiveFile, string file,
            ArchiveDbInfo archiveDbInfo, ProductName.ProductShortName productShortName, SdOs.PlatformId platformId, string source)
        {
            var dir = Path.GetDirectoryName(file);
            // The Ids are derived with Sha256OsId and the platform: Id from the archive path,
            // DatabaseTypeId from the full file path and DirId from its folder. The same file
            // archived twice on one platform therefore gets the same Id.
            var archiveCache = new SdArchiveCache
            {
                Id = archiveFile.PathInArchive.Sha256OsId(platformId),
                ArchivePath = archiveFile.PathInArchive,
                Path = dir,
                Name = Path.GetFileName(file),
                Extension = Path.GetExtension(file),
                DatabaseTypeStr = SdArchiveDatabaseType.FsFile.ToString(),
                DatabaseTypeId = file.Sha256OsId(platformId),
                DirId = dir.Sha256OsId(platformId),
                FormatTypeStr = archiveDbInfo.SdArchiveFormat.ToString(),
                ProductShortNameStr = productShortName.ToString(),
                FamilyShortNameStr = archiveDbInfo.FamilyShortName.ToString(),
                Source = source
            };

            var info = new FileInfo(file);
            // A file that no longer exists keeps its creation time, modified time and size unset;
            // the row is still returned.
            if (info.Exists)
            {
                archiveCache.FsFileCreated = info.CreationTimeUtc;
                archiveCache.FsFileModified = info.LastWriteTimeUtc;
                archiveCache.FsFileSize = info.Length;
            }

            return archiveCache;
        }
    }
}
