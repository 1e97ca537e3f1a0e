/*
 * Applies the Windows text-file test to directory and file listings: only files that are neither
 * executable nor compressed count as text.
 */
using Diag.Collect.Os.FileSystem;
using Diag.Collect.Scripts;
using Diag.Collect.Win.Api.FileSystem;
using Diag.Database.Models.DalreLin;
using Diag.Lib;

namespace Diag.Collect.Win.Scripts
{
    public sealed class WinDirsAndFiles : DirsAndFiles
    {
        protected override bool IsTextFile(string file)
        {
            if (Executable.IsExecutable(file))
                return false;

            if (CompressedFile.IsCompressedFile(file))
                return false;

            return true;
        }
    }
}
