// Missing piece: the stored version resource of a collected file, keyed by the FsFile's Id
// (the viewers look it up with Find<FsFileVersion>(file.Id)); written from FsFileVersionCache.
using Realms;

namespace Diag.Database.Models.FileSystem
{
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
    /// Plain holder for a file's version resource, turned into a persisted FsFileVersion by Create.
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
                Version = Version,
            };
        }
    }
}
