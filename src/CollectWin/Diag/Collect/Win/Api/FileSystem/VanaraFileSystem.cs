using System.IO;
using Vanara.PInvoke;

namespace Diag.Collect.Win.Api.FileSystem
{
    /// <summary>Opens files through the Win32 API for calls that want a file handle.</summary>
    public static class VanaraFileSystem
    {
        /// <summary>
        /// Opens an existing file for reading, letting others read, write and delete it meanwhile;
        /// on failure the handle is invalid.
        /// </summary>
        public static Kernel32.SafeHFILE OpenFileForReading(string path)
        {
            return Kernel32.CreateFile(path, Kernel32.FileAccess.GENERIC_READ,
                FileShare.ReadWrite | FileShare.Delete, null, FileMode.Open, FileFlagsAndAttributes.FILE_ATTRIBUTE_NORMAL);
        }
    }
}
