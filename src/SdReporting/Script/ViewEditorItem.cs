using System.Text.Json.Serialization;
using Diag.Database.Models.DalreLin;

namespace Diag.Script
{
    /// <summary>
    /// DbType says how Id is looked up; with SdArchiveNonDb the object is carried in SdArchiveNonDb
    /// and Id stays null.
    /// </summary>
    public class ViewEditorItem : View
    {
        public enum IdDbType {
            FsFile, SdArchiveItem, SdArchiveNonDb, NoLookup,
            /// <summary>
            /// Id is the item's path in the archive, with no database record behind it.
            /// </summary>
            ArchivePath,
            // The viewer's names for the first two.
            FsArchive = FsFile,
            SdArchive = SdArchiveItem
        }
        public string Id      { get; set; }
        public IdDbType DbType  { get; set; }
        public SdArchiveNonDb SdArchiveNonDb { get; set; }
        /// <summary>
        /// Leaves ViewType at its default, so deserialization must supply it.
        /// </summary>
        public ViewEditorItem() {
        }

        public ViewEditorItem(string path, string id, IdDbType dbType = IdDbType.SdArchiveItem) : base(path, SdViewType.EditorItem) {
            Id     = id;
            DbType = dbType;
        }

        public ViewEditorItem(string path, SdArchiveNonDb sdArchiveNonDb) : base(path, SdViewType.EditorItem) {
            DbType         = IdDbType.SdArchiveNonDb;
            SdArchiveNonDb = sdArchiveNonDb;
        }
    }
}
