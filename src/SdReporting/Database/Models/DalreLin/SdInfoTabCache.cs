/*
 * In-memory holder for an SdInfoTab's fields; Create copies them into a new SdInfoTab object.
 */
using Realms;

namespace Diag.Database.Models.DalreLin
{
    public sealed class SdInfoTabCache : IRealmObjectCache
    {
        public string ProductShortNameStr { get; set; }

        public string ArchivePath { get; set; }

        public string Title { get; set; }

        public RealmObject Create()
        {
            return new SdInfoTab
            {
                ProductShortNameStr = ProductShortNameStr,
                ArchivePath = ArchivePath,
                Title = Title
            };
        }
    }
}
