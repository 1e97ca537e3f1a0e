using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Compression;
using System.IO.Packaging;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Security.AccessControl;
using Diag.Database;
using Diag.Lib;
using K4os.Compression.LZ4.Streams;
using SdOs = Diag.SdOs;

namespace Diag.Archive
{
    /// <summary>
    /// Archive file opened as a ZipPackage whose parts hold LZ4-compressed data. One lock guards
    /// the package, and Mode tells whether it is closed, readable or writable.
    /// </summary>
    public sealed class Sdz3File : IDisposable
    {
        public string Filename { get; }
        private readonly object _zipPackageLock = new object();

        public enum ModeType : int
        {
            Closed = 0,
            Read = 1,
            Write = 2
        }

        [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        static extern int rename([MarshalAs(UnmanagedType.LPStr)] string oldpath,
            [MarshalAs(UnmanagedType.LPStr)] string newpath);

        /// <summary>
        /// The extension of sdz3 while it is zipped
        /// </summary>
        private const string ExtensionZip = "sdzip3";

        /// <summary>
        /// The extension of unzipped sdz3
        /// </summary>
        public const string Extension = "sdz3";

        /// <summary>
        /// The documents folder name
        /// </summary>
        public const string Documents = "Documents";

        /// <summary>
        /// An internal file that mustn't be placed inside archives
        /// </summary>
        public const string InvalidContent = "[Content_Types].xml";   // .docx

        /// <summary>
        /// The sdz extension CollectionIdDateTime.sdz3.tmp
        /// </summary>
        public const string Sdz3Tmp = Extension + ".tmp";

        public Sdz3File(string filename, Sdz3FileDir sdz3FileDir, bool isDeletedOnExit)
        {
            Filename = filename;
            Sdz3FileDir = sdz3FileDir;
            IsDeletedOnExit = isDeletedOnExit;
        }

        /// <summary>
        /// Mode is checked outside the lock by the read and write guards, so the field is volatile.
        /// </summary>
        private volatile ModeType _mode;

        public ModeType Mode => _mode;
        public bool IsDeletedOnExit { get; }
        public Sdz3FileDir Sdz3FileDir { get; }

        /// <summary>
        /// Closes the sdz3 for access.
        /// </summary>
        public void Close()
        {
            lock (_zipPackageLock)
            {
                _mode = ModeType.Closed;
                _zipPackage?.Close();
                _zipPackage = null;
            }
        }

        /// <summary>
        /// Creates the URI.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <returns>Uri.</returns>
        public static Uri CreateUri(string file)
        {
            // '#' becomes %23 before the URI is built, because a raw '#' would start a fragment.
            // For example, "a#b.txt" becomes ".\a%23b.txt" before conversion.
            return PackUriHelper.CreatePartUri(new Uri(@".\" + file.Replace("#", "%23"),
                UriKind.Relative));
        }

        /// <summary>
        /// Returns all the names of the embedded Sdz3.
        /// </summary>
        public IEnumerable<string> GetNames()
        {
            if (Mode != ModeType.Read)
            {
                throw new InvalidOperationException($"Unable to read as archive is in mode {_mode}");
            }

            lock (_zipPackageLock)
            {
                foreach (var name in _zipPackage.GetParts())
                {
                    yield return name.Uri.OriginalString;
                }
            }
        }

        public List<ZipArchiveEntry> GetZipArchiveEntries()
        {
            if (Mode != ModeType.Read)
            {
                throw new InvalidOperationException($"Unable to read as archive is in mode {_mode}");
            }

            // ZipFile.OpenRead opens the file on its own, so the package is closed first and
            // reopened for reading afterwards.
            Close();

            List<ZipArchiveEntry> zipArchiveEntries = new List<ZipArchiveEntry>();
            lock (_zipPackageLock)
            {
                using (var archive = ZipFile.OpenRead(Filename))
                {
                    zipArchiveEntries.AddRange(archive.Entries);
                }
            }

            Open(ModeType.Read);

            return zipArchiveEntries;
        }

        /// <summary>
        /// Opens sdz3 if file is on disk for access.
        /// </summary>
        public void Open(ModeType mode)
        {
            lock (_zipPackageLock)
            {
                // Asking for the current mode does nothing. Changing mode closes the old package
                // first.
                if (Mode == mode)
                {
                    return;
                }

                if (Mode != ModeType.Closed)
                {
                    _zipPackage?.Close();
                }

                // Clearing the flag lets Dispose close the package again after a reopen.
                _isDisposed = false;

                // Read mode needs the file to exist and shares it with other readers. Write mode
                // creates the file if missing and opens it for read and write.
                _zipPackage = mode == ModeType.Read
                    ? Package.Open(Filename, FileMode.Open, FileAccess.Read, FileShare.Read) as
                        ZipPackage
                    : Package.Open(Filename, FileMode.OpenOrCreate, FileAccess.ReadWrite) as ZipPackage;

                _mode = mode;
            }
        }

        /// <summary>
        /// Reads a utf-8 filename from the sdz3 as a string.
        /// </summary>
        /// <param name="uri">The URI.</param>
        /// <returns>System.String.</returns>
        public string Read(Uri uri)
        {
            if (Mode != ModeType.Read)
            {
                throw new InvalidOperationException($"Unable to read as archive is in mode {_mode}");
            }

            using (var ms = new MemoryStream())
            {
                Read(uri, ms);
                // The buffer must be rewound, or the reader starts at its end and returns an empty
                // string.
                ms.Position = 0;
                using (var sr = new StreamReader(ms))
                {
                    return sr.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Reads the specified URI and writes the decompressed content to outputStream.
        /// </summary>
        /// <param name="uri">The URI.</param>
        public void Read(Uri uri, Stream outputStream)
        {
            if (Mode != ModeType.Read)
            {
                throw new InvalidOperationException($"Unable to read as archive is in mode {_mode}");
            }

            lock (_zipPackageLock)
            {
                if (Mode != ModeType.Read)
                {
                    throw new InvalidOperationException(
                        $"Unable to read from .sdz3 as it is currently in mode {Mode}");
                }

                // Every part is stored LZ4-encoded, so it is decoded on the way out. Asking for a
                // part that is not there throws.
                using (var from = _zipPackage.GetPart(uri).GetStream(FileMode.Open))
                {
                    using (var to = LZ4Stream.Decode(from))
                    {
                        to.CopyTo(outputStream);
                        from.Close();
                        to.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Saves as a sdz3 in the destination directory.
        /// </summary>
        /// <param name="destDir">The destination dir.</param>
        /// <param name="destFilename">The file name in destDir; null names it after this file.</param>
        /// <returns>System.String.</returns>
        public string Save(string destDir, string destFilename = null)
        {
            // Closing first flushes every part and releases the file so it can be copied.
            Close();
            var zippedFile = SaveAsZipped();
            return MoveToDest(zippedFile, destDir, destFilename);
        }

        public static string UnescapePath(string path)
        {
            // Reverses only %23 and %20. For example, "a%23b%20c" becomes "a#b c", and other
            // escapes are left as they are.
            return path.Replace("%23", "#").Replace("%20", " ");
        }

        /// <summary>
        /// [W]rites to sdz3.
        /// </summary>
        /// <param name="item">The item.</param>
        public void Write(IArchiveItem item, IDbQueue dbQueue = null)
        {
            if (Mode != ModeType.Write)
            {
                throw new InvalidOperationException($"Unable to write as archive is in mode {_mode}");
            }

            // Compression runs before the lock is taken, so the lock covers only the add into the
            // package.
            if (!item.IsCompressed)
            {
                item.Compress(Sdz3FileDir, dbQueue);
            }

            lock (_zipPackageLock)
            {
                item.Add(_zipPackage, dbQueue, Sdz3FileDir.PlatformId);
            }

            // Called only after Add returns. If Add throws, Completed is not reached.
            item.Completed();
        }

        /// <summary>
        /// Saves the Sdz3 as zipped file so it can sit in a temp dir before being moved
        /// to final location in move directory.
        /// Saves file as nameOfSdz3.sdz3 and extension is .sdzip3
        /// </summary>
        /// <returns>System.String.</returns>
        private string SaveAsZipped()
        {
            // The entry gets the base name with ".sdz3". The zip itself is Filename plus
            // ".sdzip3", written beside the source file.
            string actualFile = Path.GetFileName(SdFileLib.RemoveAllExtensions(Filename)) + "." +
                                Extension;
            var zippedFile = Filename + "." + ExtensionZip;

            using (var fs = new FileStream(zippedFile, FileMode.Create))
            using (var zip = new ZipArchive(fs, ZipArchiveMode.Create))
            using (var bw = new BinaryWriter(zip.CreateEntry(actualFile).Open()))
            using (FileStream fsInput = new FileStream(Filename, FileMode.Open))
            {
                fsInput.CopyTo(bw.BaseStream);
            }

            return zippedFile;
        }

        /// <summary>
        /// Moves a file on same drive is done to reduce data transfer and cost of disk drive
        /// from r/w rw/to r/w write to read to write.
        /// </summary>
        /// <param name="zippedFile"></param>
        /// <param name="destDir"></param>
        /// <param name="destFilename"></param>
        private string MoveToDest(string zippedFile, string destDir, string destFilename)
        {
            // The destination is named ".sdz3" even though its content is the zipped form.
            // A file already there, from an earlier save, is replaced.
            string baseName = SdFileLib.RemoveAllExtensions(Path.GetFileName(zippedFile));
            // moves to dest dir so a watcher system can take over
            string destFile = Path.Combine(destDir, destFilename ?? baseName + ".sdz3");

            File.Move(zippedFile, destFile, true);

            // A failed ACL update is only logged. The move has already happened, and the new path
            // is still returned.
            UpdateACL(destFile);
            LogFile.Current.Write("DalreLin Info for moving from " + zippedFile + " to " + destFile);
            return destFile;
        }

        private bool UpdateACL(string destFile)
        {
            bool result = false;

            LogFile.Current.Write("Updating ACL on " + destFile);

            // Archive move is not sufficient enough to allow groups to read so we have update the 
            // destination ACL to reference the destination directory.
            try
            {
                FileInfo f = new FileInfo(destFile);
                FileSecurity fs = f.GetAccessControl();

                //
                // The next line allows inheritance from the parent folder which grants
                // DalreLinUsers and DalreLinAgents modify permission on destFile for them to read
                // And remove explicitly added permissions so we are only using the parent's
                //

                fs.SetAccessRuleProtection(false, false);
                // Inheritance from the destination folder applies only once the changed security
                // is written back to the file.
                f.SetAccessControl(fs);

                LogFile.Current.Write("ACL on " + destFile +
                                      " updated to inherit from parent folder and existing explicit permissions removed.");
                result = true;
            }
            catch (Exception eUpdateAcl)
            {
                LogFile.Current.Write(
                    $"Failed to update ACL on {destFile}.\r\n{eUpdateAcl}");
            }

            return result;
        }

        private bool _isDisposed;

        public void Dispose()
        {
            // Dispose of unmanaged resources.
            Dispose(true);
        }

        void Dispose(bool disposing)
        {
            // A second Dispose does nothing until Open clears the flag.
            if (_isDisposed)
                return;

            if (disposing)
            {
                _mode = ModeType.Closed;
                _zipPackage?.Close();
                _zipPackage = null;
            }

            _isDisposed = true;
        }

        private ZipPackage _zipPackage;

    }

    public sealed class Sdz3FileDir
    {
        private readonly string _tempArchiveDir;
        /// <summary>
        /// Static, so folder ids stay unique across every Sdz3FileDir in the process.
        /// </summary>
        private static int _dirId;

        public static int NextTempDirId => Interlocked.Increment(ref _dirId);

        public SdOs.PlatformId PlatformId { get; set; }
        public bool IsWindows { get; }

        private ConcurrentDictionary<string, int> _dirs = new ConcurrentDictionary<string, int>();

        public Sdz3FileDir(string tempArchiveDir, SdOs.PlatformId platformId)
        {
            _tempArchiveDir = tempArchiveDir;
            PlatformId = platformId;
            IsWindows = !SdOs.IsOsSystemUnix(platformId);
        }

        /// <summary>
        /// Reads a folder name to the tempArchieDir.
        /// Processing a .sdz3 on another OS means the casing may vary
        /// so need to compare like filenames and map to the correct folder.
        /// Similar is done on the way out during Archiving.
        /// </summary>
        /// <param name="dirName">Name of the dir.</param>
        /// <returns>System.String.</returns>
        public string GetCompressDir(string dirName)
        {
            // On Windows, names are lower-cased so "Docs" and "docs" map to one folder. Elsewhere
            // the casing is kept and they stay apart.
            string src = IsWindows ? dirName.ToLowerInvariant() : dirName;

            if (_dirs.TryGetValue(src, out var destFolderId))
            {
                return Path.Combine(_tempArchiveDir, destFolderId.ToString());
            }

            // Each new name gets the next id as its folder. For example, id 7 gives
            // Path.Combine(tempArchiveDir, "7").
            destFolderId = _dirs.GetOrAdd(src, _ => NextTempDirId);

            try
            {
                var sdz3OutputFolder = Path.Combine(_tempArchiveDir, destFolderId.ToString());
                if (!Directory.Exists(sdz3OutputFolder))
                {
                    Directory.CreateDirectory(sdz3OutputFolder);
                }

                return sdz3OutputFolder;
            }
            catch (Exception e)
            {
                LogFile.Current.Write(e);
                // Returns null if the folder cannot be created. The name stays mapped, so a later
                // call returns the path without trying to create it again.
                return null;
            }
        }
    }

    /// <summary>
    /// Same URI helpers as the static members of Sdz3File, for callers that have no archive
    /// instance.
    /// </summary>
    public class Sdz3FileLib
    {
        /// <summary>
        /// Creates a compliant Package URI from an existing (non Uri compliant) file path.
        /// </summary>
        /// <param name="file">Path to the file to be stored in the package</param>
        /// <returns>A Uri to the file</returns>
        public static Uri CreateUri(string file)
        {
            return PackUriHelper.CreatePartUri(new Uri(@".\" + file.Replace("#", "%23"),
                UriKind.Relative));
        }

        /// <summary>
        /// Unescaped a Uri so the paths are readable and Windows compliant
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string UnescapePath(string path)
        {
            return path.Replace("%23", "#").Replace("%20", " ");
        }
    }
}
