/*
 * The contract for copying a possibly locked file from a source path to a destination path, with a
 * boolean outcome.
 */
namespace Diag
{
    public interface ILockedFileReader
    {
        bool TryCopyLockedFile(string sourcePath, string destinationPath);
    }
}
