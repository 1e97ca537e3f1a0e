// Missing piece: the version details of a collected file (keyed by its FsFile id), written by
// Collect's Os.FileSystem.File through FsFileVersionCache and read by the directory explorers.
using Realms;

namespace Diag.Database.Models.FileSystem
{
    /// <summary>
    /// Version resource of one file; FsFileId is the FsFile.Id it belongs to.
    /// </summary>
    public sealed class FsFileVersion : RealmObject
    {
        [PrimaryKey]
        public string FsFileId { get; set; }

        public string Comments { get; set; }

        public string CompanyName { get; set; }

        public string Copyright { get; set; }

        public string Description { get; set; }

        public string ProductName { get; set; }

        public string ProductVersion { get; set; }

        public string Version { get; set; }
    }

    /// <summary>
    /// Plain holder for a file's version details, turned into an FsFileVersion by Create.
    /// </summary>
    public sealed class FsFileVersionCache : IRealmObjectCache
    {
        public string FsFileId { get; set; }
        public string Comments { get; set; }
        public string CompanyName { get; set; }
        public string Copyright { get; set; }
        public string Description { get; set; }
        public string ProductName { get; set; }
        public string ProductVersion { get; set; }
        public string Version { get; set; }

        public RealmObject Create()
        {
            return new FsFileVersion
            {
                FsFileId = FsFileId,
                Comments = Comments,
                CompanyName = CompanyName,
                Copyright = Copyright,
                Description = Description,
                ProductName = ProductName,
                ProductVersion = ProductVersion,
                Version = Version
            };
        }
    }
}
