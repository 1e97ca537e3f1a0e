/*
 * Holds one file's data outside Realm and turns it into an FsFile record through Create. Every
 * scalar field is copied as is, and the nested attributes object is built by its own Create.
 */
using Realms;
using System;

namespace Diag.Database.Models.FileSystem
{
    #region Realm Cache Version
    public sealed class FsFileCache : IRealmObjectCache
    {
        public string Id { get; set; }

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

        /// <summary>
        /// Kept in its cache form and converted only when Create runs.
        /// </summary>
        public FsAttributesCache Attributes { get; set; }

        /// <summary>
        /// Copies each value into a new FsFile; a null Attributes stays null through the ?. step,
        /// and a result that is not an FsAttributes also becomes null through the as cast.
        /// </summary>
        public RealmObject Create()
        {
            return new FsFile()
            {
                Id = this.Id,
                ParentId = this.ParentId,
                Path = this.Path,
                Name = this.Name,
                Extension = this.Extension,
                Created = this.Created,
                Modified = this.Modified,
                IsPresent = this.IsPresent,
                Size = this.Size,
                IsArchived = this.IsArchived,
                IsArchiveError = this.IsArchiveError,
                Attributes = this.Attributes?.Create() as FsAttributes
            };
        }
    }
    #endregion
}
