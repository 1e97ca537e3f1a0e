// Missing piece: reads the parts of an opened .sdz3 archive by their path in the archive.
using Diag.Archive;

namespace Diag
{
    /// <summary>
    /// Reads parts of an Sdz3File as text, as bytes, or into a file in a directory. With isLogged a
    /// failed read is written to the log before the exception goes on to the caller.
    /// </summary>
    public sealed class ArchiveReader
    {
        private readonly Sdz3File _sdz3File;

        public ArchiveReader(Sdz3File sdz3File)
        {
            _sdz3File = sdz3File;
        }

        public string Read(string archivePath, bool isLogged = true)
        {
            using (var ms = new MemoryStream())
            {
                ReadTo(archivePath, ms, isLogged);
                ms.Position = 0;
                using (var sr = new StreamReader(ms))
                {
                    return sr.ReadToEnd();
                }
            }
        }

        public byte[] ReadAsBytes(string archivePath, bool isLogged = true)
        {
            using (var ms = new MemoryStream())
            {
                ReadTo(archivePath, ms, isLogged);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Writes the part into outputStream.
        /// </summary>
        public void Read(string archivePath, Stream outputStream, bool isLogged = true)
        {
            ReadTo(archivePath, outputStream, isLogged);
        }

        /// <summary>
        /// Writes the part to destDir under its file name and returns the file's path.
        /// </summary>
        public string Read(string archivePath, string destDir, bool isLogged = true)
        {
            Directory.CreateDirectory(destDir);
            string filepath = Path.Combine(destDir, GetFileName(archivePath));
            using (var fs = new FileStream(filepath, FileMode.Create, FileAccess.Write))
            {
                ReadTo(archivePath, fs, isLogged);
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

        private void ReadTo(string archivePath, Stream stream, bool isLogged)
        {
            try
            {
                if (_sdz3File.Mode == Sdz3File.ModeType.Closed)
                    _sdz3File.Open(Sdz3File.ModeType.Read);
                _sdz3File.Read(Sdz3File.CreateUri(archivePath.Replace('\\', '/')), stream);
            }
            catch (Exception e)
            {
                if (isLogged)
                    LogFile.Current.Write(e, nameof(ArchiveReader) + ": " + archivePath);
                throw;
            }
        }
    }
}
