/*
 * The contract for compressing a source path into a destination path.
 */
namespace Diag
{
    public interface IZipCompress
    {
        void Compress(string source, string dest);
    }
}
