// Missing piece: the stored file record that FsFileCache creates and FsDir.Files lists.
using Realms;

namespace Diag.Database.Models.FileSystem
{
    /// <summary>
    /// One collected file: Path is its directory and Name its file name.
    /// </summary>
    public sealed class FsFile : RealmObject
    {
        [PrimaryKey]
        public string Id { get; set; }

        [Indexed]
        public string ParentId { get; set; }

        public string Path { get; set; }

        public string Name { get; set; }

        public string Extension { get; set; }

        public DateTimeOffset Created { get; set; }

        public DateTimeOffset Modified { get; set; }

        public bool IsPresent { get; set; }

        public long Size { get; set; }

        public bool IsArchived { get; set; }

        public bool IsArchiveError { get; set; }

        public FsAttributes Attributes { get; set; }

        public string FullName => System.IO.Path.Combine(Path ?? string.Empty, Name ?? string.Empty);
    }
}
