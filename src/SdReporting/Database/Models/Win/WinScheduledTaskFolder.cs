/*
 * Models task folders as rows linked by path; the cache holds both paths in memory and Create
 * copies them into a new WinScheduledTaskFolder.
 */
using MongoDB.Bson;
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.Win
{
    public sealed class WinScheduledTaskFolderCache : IRealmObjectCache
    {
        public string Path { get; set; }
        public string ParentPath { get; set; }

        public RealmObject Create()
        {
            return new WinScheduledTaskFolder
            {
                Path = Path,
                ParentPath = ParentPath,
            };
        }
    }


    [Preserve(AllMembers=true)]
    public sealed class WinScheduledTaskFolder : RealmObject
    {
        /// <summary>
        /// As primary key, Path allows one folder row per path.
        /// </summary>
        [PrimaryKey]
        [DoNotNotify]
        public string Path { get; set; }

        /// <summary>
        /// Indexed to speed queries that filter by parent.
        /// </summary>
        [Indexed]
        [DoNotNotify]
        public string ParentPath { get; set; }
    }
}
