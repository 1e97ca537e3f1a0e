// Missing piece: reads the parts of an opened .sdz3 archive by their path in the archive.
using Diag.Archive;

namespace Diag
{
    /// <summary>
    /// Reads parts of an Sdz3File as text, as bytes, or into a file in a directory. For a part that was
    /// collected (so it should be there) a failed read is written to the log before the exception
    /// goes on to the caller.
    /// </summary>
    public sealed class ArchiveReader
    {
        private readonly Sdz3File _sdz3File;

        public ArchiveReader(Sdz3File sdz3File)
        {
            _sdz3File = sdz3File;
        }

        public string Read(string archivePath, bool collected = true)
        {
            using (var ms = new MemoryStream())
            {
                ReadTo(archivePath, ms, collected);
                ms.Position = 0;
                using (var sr = new StreamReader(ms))
                {
                    return sr.ReadToEnd();
                }
            }
        }

        public byte[] ReadAsBytes(string archivePath, bool collected = true)
        {
            using (var ms = new MemoryStream())
            {
                ReadTo(archivePath, ms, collected);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Writes the part into outputStream.
        /// </summary>
        public void Read(string archivePath, Stream outputStream, bool collected = true)
        {
            ReadTo(archivePath, outputStream, collected);
        }

        /// <summary>
        /// Writes the part to destDir under its file name and returns the file's path.
        /// </summary>
        public string Read(string archivePath, string destDir, bool collected = true)
        {
            Directory.CreateDirectory(destDir);
            string filepath = Path.Combine(destDir, GetFileName(archivePath));
            using (var fs = new FileStream(filepath, FileMode.Create, FileAccess.Write))
            {
                ReadTo(archivePath, fs, collected);
            }
            return filepath;
        }

        /// <summary>
        /// The last segment of the path, with the escapes of the archive undone.
        /// </summary>
        public static string GetFileName(string archivePath)
        {
            string path = Sdz3File.UnescapePath(archivePath.Replace('\\', '/'));
            int i = path.LastIndexOf('/');
            return i < 0 ? path : path.Substring(i + 1);
        }

        /// <summary>
        /// The path without its last segment ("a/b/c.txt" gives "a/b", "c.txt" gives ""), with the
        /// escapes of the archive undone and '/' as separator, so the viewer can nest the archive's
        /// folders until the empty path of the root.
        /// </summary>
        public static string GetDirectoryName(string archivePath)
        {
            string path = Sdz3File.UnescapePath(archivePath.Replace('\\', '/'));
            int i = path.LastIndexOf('/');
            return i < 0 ? string.Empty : path.Substring(0, i);
        }

        /// <summary>
        /// destDir joined with relativePath (a folder or file name taken from the archive entry
        /// archivePath), refused when it would land outside destDir, e.g. through "..".
        /// </summary>
        public static string GetValidatedDestFile(string destDir, string relativePath, string archivePath)
        {
            string root = Path.GetFullPath(destDir);
            string dest = Path.GetFullPath(Path.Combine(root, relativePath.TrimStart('\\', '/')));
            string rootWithSeparator = root.EndsWith(Path.DirectorySeparatorChar) ? root : root + Path.DirectorySeparatorChar;
            if (dest != root && !dest.StartsWith(rootWithSeparator, StringComparison.OrdinalIgnoreCase))
                throw new InvalidOperationException($"The archive entry {archivePath} would be extracted outside {destDir}");
            return dest;
        }

        private void ReadTo(string archivePath, Stream stream, bool collected)
        {
            try
            {
                if (_sdz3File.Mode == Sdz3File.ModeType.Closed)
                    _sdz3File.Open(Sdz3File.ModeType.Read);
                _sdz3File.Read(Sdz3File.CreateUri(archivePath.Replace('\\', '/')), stream);
            }
            catch (Exception e)
            {
                if (collected)
                    LogFile.Current.Write(e, nameof(ArchiveReader) + ": " + archivePath);
                throw;
            }
        }
    }
}
