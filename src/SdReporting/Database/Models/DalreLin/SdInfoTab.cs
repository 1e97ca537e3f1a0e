/*
 * Realm record of one information tab per product, keyed by the product short-name string, holding
 * an archive path and a title.
 */
using Diag.Lib;
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.DalreLin
{
    [Preserve(AllMembers = true)]
    public sealed class SdInfoTab : RealmObject
    {
        [DoNotNotify]
        [PrimaryKey]
        [Preserve]
        public string ProductShortNameStr { get; set; }

        /// <summary>
        /// Parsed from the key string on every read; nothing is cached.
        /// </summary>
        public ProductName.ProductShortName ProductShortName => SdConvert.GetEnum<ProductName.ProductShortName>(ProductShortNameStr);

        [DoNotNotify]
        [Preserve]
        public string ArchivePath { get; set; }

        [DoNotNotify]
        [Preserve]
        public string Title { get; set; }

        [Preserve]
        public SdInfoTab()
        {
        }
    }
}
