/*
 * Describes one data file through a plain holder and a Realm-persisted record with the same seven
 * properties. The holder's Create copies every property into a new record. A property added to one
 * class must also be added to the other and to the initializer, or the new record silently keeps
 * its default.
 */
using Realms;

namespace Diag.Database.Models.Dlp
{
    public sealed class DlpEnforcePsTablespaceDataFileSizeCache : IRealmObjectCache
    {
        public string Tablespace { get; set; }
        public string FileName { get; set; }
        public int FileId { get; set; }
        public int SizeMb { get; set; }
        public int Blocks { get; set; }
        public string Status { get; set; }
        public string AutoExtend { get; set; }

        public RealmObject Create()
        {
            return new DlpEnforcePsTablespaceDataFileSize()
            {
                Tablespace = Tablespace,
                FileName = FileName,
                FileId = FileId,
                SizeMb = SizeMb,
                Blocks = Blocks,
                Status = Status,
                AutoExtend = AutoExtend
            };
        }
    }

    /// <summary>
    /// Realm maps each of these properties to a stored column.
    /// </summary>
    public sealed class DlpEnforcePsTablespaceDataFileSize : RealmObject
    {
        public string Tablespace { get; set; }

        public string FileName { get; set; }

        public int FileId { get; set; }

        public int SizeMb { get; set; }

        public int Blocks { get; set; }

        public string Status { get; set; }

        public string AutoExtend { get; set; }
    }
}
