/*
 * Groups the state tied to one SdFile: its source and extracted paths, archive reader, database
 * file, private temp folder and file type.
 */
using Diag.Database;
using Diag.Database.Models.DalreLin;

namespace Diag
{
    public class SdFile
    {
        public DecryptionKey DecryptionKey { get; } = new DecryptionKey();
        public ArchiveReader ArchiveReader { get; }
        public IDbFile DbFile{ get; }
        public SdFileTempFolder PrivateTemp { get; }
        public SdFileType SdFileType { get; }
        public string Source { get; }
        public string SourceExtracted { get; }
        public bool IsSourceExtracted => !SourceExtracted.IsNullOrEmpty();
   
    }
}
