/*
 * File archived at the package root under its bare file name.
 */
using System.IO;
using System.IO.Packaging;

namespace Diag
{
    public sealed class ArchiveDb : ArchiveFile
    {
        protected override string PathInArchiveRaw => Path.GetFileName(FileSource);

        public ArchiveDb(string file)
            : base(file, ProductName.ProductShortName.Shared, string.Empty, true)
        {
        }

        /// <summary>
        /// Empty, so the LZ4 temp copy made by Compress is not deleted after the add.
        /// </summary>
        public override void Completed()
        {
        }
    }
}
