/*
 * Archives one file from disk into an .sdz3 package in two phases. Compress LZ4-encodes the source
 * into a temp file in the directory from Sdz3FileDir.GetCompressDir. If the file is locked, it
 * falls back to a copy made through LockedFileReaderProvider. ArchiveItem.Add then calls OnAdd,
 * which copies that temp file into an uncompressed package part, and Completed, which deletes the
 * temp file. IsCompressed and IsCompressedError carry the outcome between the phases, and
 * disk-full failures are reported to ScanError as DiskFull.
 */
using Diag.Archive;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using static Diag.Database.Models.DalreLin.SdCmdLog.Enums;
using Diag.Lib;
using Diag.Script;
using System;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using K4os.Compression.LZ4;
using K4os.Compression.LZ4.Streams;

namespace Diag
{
    public partial class ArchiveFile : ArchiveItem
    {
        /// <summary>
        /// Default archive folder for the constructor's pathInArchive.
        /// </summary>
        public const string FileSystem = "FileSystem";
        /// <summary>
        /// IOException.HResult is compared with this to tell a full disk from other I/O failures;
        /// matches go to ScanError as DiskFull.
        /// </summary>
        private const int ErrorDiskFullHResult = -2147024784;
        /// <summary>
        /// Only an IOException with this HResult, or an UnauthorizedAccessException, makes Compress
        /// try the locked-file fallback.
        /// </summary>
        private const int ErrorSharingViolationHResult = -2147024864;
        /// <summary>
        /// Path of the LZ4 temp file, set by Compress and read by OnAdd, Completed and the
        /// fallback, so Compress has to run before them.
        /// </summary>
        private string _fileCompressed;
        private readonly bool _isFileNameOnly;
        /// <summary>
        /// Entry path before separators are normalized; ArchiveDb overrides it to return just the
        /// file name.
        /// </summary>
        protected virtual string PathInArchiveRaw => GetPathInArchive();

        /// <summary>
        /// Example with folder "FileSystem" and source C:\logs\a.txt: the full form gives
        /// "FileSystem\C:\logs\a.txt" and the file-name-only form gives "FileSystem\a.txt". With an
        /// empty folder, the result is the source path or its bare name.
        /// </summary>
        private string GetPathInArchive()
        {
            if (base.PathInArchive.IsNullOrEmpty())
            {
                if (!_isFileNameOnly)
                    return FileSource;

                return Path.GetFileName(FileSource);
            }
            if (!_isFileNameOnly)
                return base.PathInArchive + "\\" + FileSource;

            return base.PathInArchive + "\\" + Path.GetFileName(FileSource);
        }

        /// <summary>
        /// Package part URIs are built from this, so backslashes become forward slashes, e.g.
        /// "FileSystem\a.txt" becomes "FileSystem/a.txt".
        /// </summary>
        public override string PathInArchive => PathInArchiveRaw.Replace('\\', '/');

        public string FileSource { get; }

        public FileInfo OriginalFileInfo { get; set; }

        /// <summary>
        /// With isFileNameOnly true, the source's directory is left out of the entry path; the base
        /// constructor turns backslashes in pathInArchive into forward slashes.
        /// </summary>
        public ArchiveFile(string file, ProductName.ProductShortName productShortName, string pathInArchive = FileSystem, bool isFileNameOnly = false)
            : base(pathInArchive)
        {
            FileSource = file;
            ProductShortName = productShortName;
            _isFileNameOnly = isFileNameOnly;
        }

        /// <summary>
        /// These items can be added from the FileSystem, or copied from Lu. Each process processes *.sdz3 in it's own read-only mode.
        /// </summary>
        protected override void OnAdd(Package zipFile, IDbQueue dbQueue, SdOs.PlatformId platformId)
        {
            // Built before the try, so an InvalidOperationException is logged with the temp file
            // path.
            string msg = "file: " + _fileCompressed;
            // Counts finished stages for the catch-all message: 0 failed at deleting or creating
            // the part, 1 at opening the temp file, 2 at opening the part stream, 3 while copying,
            // 4 after both streams closed.
            int step = 0;
            try
            {
                // The part is stored uncompressed because _fileCompressed already holds LZ4 data.
                // A part already there (the realm and log of an earlier save) is replaced.
                var uri = Sdz3File.CreateUri(PathInArchive);
                if (zipFile.PartExists(uri))
                    zipFile.DeletePart(uri);
                PackagePart part = zipFile.CreatePart(uri, "", CompressionOption.NotCompressed);
                step++;

                // Copy the source file into the .sdz3 file.
                using (FileStream source = new FileStream(_fileCompressed, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
                {
                    step++;
                    using (Stream dest = part.GetStream())
                    {
                        step++;
                        source.CopyTo(dest);
                    }
                }
                step++;
            }
            catch (InvalidOperationException ex1)
            {
                // Only logged; IsCompressedError stays unset here.
                LogFile.Current.Write(ex1, msg);
            }
            catch (IOException ex1) when (ex1.HResult == ErrorDiskFullHResult)
            {
                // A full disk marks this item as failed so later Compress calls return false at
                // once.
                ScanError.AddError(ex1, ScanError.KnownErrorTypes.DiskFull);
                IsCompressedError = true;
            }
            catch (Exception ex1)
            {
                // Other failures go both to the database queue as ProgramCatch and to the log,
                // with the stage reached and both paths.
                string message = "ArchiveFile.OnAdd step: " + step + ", zipFile is null: " + (zipFile == null) + ", PathInArchive: " + PathInArchive + ", _fileCompressed: " + _fileCompressed + " ";
                WriteToDb(dbQueue, platformId, ex1, LogType.ProgramCatch, message, false);
                LogFile.Current.Write(ex1, message);
            }
        }

        public override void Completed()
        {
            try
            {
                // Removes the LZ4 temp copy made by Compress, not the source file; if the delete
                // fails, the failure is only logged and the file stays.
                File.Delete(_fileCompressed);
            }
            catch (Exception ex)
            {
                LogFile.Current.Write("Deleted: " + _fileCompressed + ", exception: " + ex);
            }
        }

        /// <summary>
        /// Returns true once the LZ4 temp copy exists. Most false paths set IsCompressedError,
        /// after which every later call returns false without retrying.
        /// </summary>
        public override bool Compress(Sdz3FileDir sdz3FileDir, IDbQueue dbQueue)
        {
            // process was terminated.
            if (ScanError.IsError)
                return false;

            /// <see cref="FileNotExistException"/>
            if (IsCompressedError)
                return false;

            // no code copies an lz4 file, so if this is true, then don't re-compress it.
            if (IsCompressed)
                return true;

            // The temp file keeps the source's file name inside a directory derived from the
            // source's directory, e.g. C:\logs\a.txt becomes a.txt in the compress directory for
            // C:\logs.
            string compressFile = Path.GetFileName(FileSource);
            string archiveTempDir = sdz3FileDir.GetCompressDir(Path.GetDirectoryName(FileSource));
            _fileCompressed = Path.Combine(archiveTempDir, compressFile);

            try
            {
                // IsCompressed is set only after CompressFrom has closed the temp file, so a throw
                // leaves it false.
                CompressFrom(FileSource);
                IsCompressed = true;
                return true;
            }
            catch (FileNotFoundException ex1)
            {
                // This catch sits before the general IOException one because FileNotFoundException
                // derives from IOException; a vanished file is only a warning.
                WriteToDb(dbQueue, sdz3FileDir.PlatformId, ex1, LogType.Warning, nameof(ArchiveFile) + "." + nameof(Compress), true);
                IsCompressedError = true;
                return false;
            }
            catch (IOException ex1) when (ex1.HResult == ErrorDiskFullHResult)
            {
                ScanError.AddError(ex1, ScanError.KnownErrorTypes.DiskFull);
                IsCompressedError = true;
                return false;
            }
            catch (IOException ex1)
            {
                // A sharing violation, where another process holds the file, tries the locked-file
                // copy. Any other I/O error, or a failed fallback, is recorded as a warning.
                if (ex1.HResult == ErrorSharingViolationHResult && TryFallbackForLockedFile(archiveTempDir, compressFile))
                    return true;

                WriteToDb(dbQueue, sdz3FileDir.PlatformId, ex1, LogType.Warning, nameof(ArchiveFile) + "." + nameof(Compress), true);
                IsCompressedError = true;
                return false;
            }
            catch (UnauthorizedAccessException ex1)
            {
                // Access denial always tries the fallback first and is recorded as ProgramCatch
                // only if that fails.
                if (TryFallbackForLockedFile(archiveTempDir, compressFile))
                    return true;

                LogFile.Current.Write(ex1);
                WriteToDb(dbQueue, sdz3FileDir.PlatformId, ex1, LogType.ProgramCatch, nameof(ArchiveFile) + "." + nameof(Compress), false);
                IsCompressedError = true;
                return false;
            }
            catch (Exception ex1)
            {
                LogFile.Current.Write(ex1);
                WriteToDb(dbQueue, sdz3FileDir.PlatformId, ex1, LogType.ProgramCatch, nameof(ArchiveFile) + "." + nameof(Compress), false);
                IsCompressedError = true;
                return false;
            }
        }

        /// <summary>
        /// Copies the locked source through the registered reader to a temporary file next to the
        /// LZ4 target, then compresses from that copy. It returns false when no reader is
        /// registered, the copy fails or compression throws.
        /// </summary>
        private bool TryFallbackForLockedFile(string archiveTempDir, string fileName)
        {
            // Without a registered reader there is no fallback, and the caller records the
            // original error.
            if (LockedFileReaderProvider.Instance == null)
                return false;

            // e.g. a.txt gives a.txt.vsscopy.tmp in the same temp directory as the LZ4 file.
            string copyPath = Path.Combine(archiveTempDir, fileName + ".vsscopy.tmp");
            try
            {
                if (!LockedFileReaderProvider.Instance.TryCopyLockedFile(FileSource, copyPath))
                    return false;

                CompressFrom(copyPath);
                IsCompressed = true;
                LogFile.Current.WriteAlways("ArchiveFile.Compress: recovered locked file '" + FileSource + "' via locked-file fallback");
                return true;
            }
            catch (Exception ex1)
            {
                LogFile.Current.WriteAlways(ex1, "ArchiveFile.Compress: locked-file fallback failed for '" + FileSource + "'");
                // Only a disk-full failure sets IsCompressedError here; for other failures the
                // caller sets it after this returns false.
                if (ex1 is IOException ioException && ioException.HResult == ErrorDiskFullHResult)
                {
                    ScanError.AddError(ioException, ScanError.KnownErrorTypes.DiskFull);
                    IsCompressedError = true;
                }

                try
                {
                    // Removes a partly written LZ4 file; cleanup errors are ignored so the
                    // original failure is the one that was logged.
                    if (File.Exists(_fileCompressed))
                        File.Delete(_fileCompressed);
                }
                catch
                {
                }
                return false;
            }
            finally
            {
                try
                {
                    // The copy is deleted whether compression succeeded or not, since it only fed
                    // CompressFrom.
                    if (File.Exists(copyPath))
                        File.Delete(copyPath);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Overwrites _fileCompressed with an LZ4 frame of sourcePath. The using declarations
        /// dispose in reverse order: the source first, then the encoder, which finishes the frame
        /// and, with leaveOpen false, also closes fileStream.
        /// </summary>
        private void CompressFrom(string sourcePath)
        {
            using var fileStream = File.Create(_fileCompressed);
            using var compressedStream = LZ4Stream.Encode(fileStream, leaveOpen: false);
            // FileShare.ReadWrite lets the read go ahead while another process still has the file
            // open for writing.
            using var sourceStream = new FileStream(sourcePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            sourceStream.CopyTo(compressedStream);
        }
    }
}
