/*
 * Archive entry for a file stored under the given archive folder by its file name only.
 */
using static Diag.Database.Models.DalreLin.SdCmdLog.Enums;
using System.IO.Packaging;

namespace Diag
{
    public class ArchiveCmdFile : ArchiveFile
    {
        public ArchiveCmdFile(string file, ProductName.ProductShortName productShortName, string pathInArchive)
        : base(file, productShortName, pathInArchive, true)
        {
        }
    }
}
