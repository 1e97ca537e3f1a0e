/*
 * Stores one archive error in Realm: a primary key Id, the error text, two file-related strings
 * and an indexed product name string. ProductShortName reads that string as an enum.
 */
using Diag.Lib;
using PropertyChanged;
using Realms;
namespace Diag.Database.Models.DalreLin
{
    [Preserve(AllMembers = true, Conditional = false)]
    public sealed class SdArchiveError : RealmObject
    {
        [PrimaryKey]
        [DoNotNotify]
        [Preserve]
        public string Id { get; set; }

        [DoNotNotify]
        [Preserve]
        public string Error { get; set; }

        [DoNotNotify]
        [Preserve]
        public string Filename { get; set; }

        [DoNotNotify]
        [Preserve]
        public string File { get; set; }

        [Indexed]
        [DoNotNotify]
        [Preserve]
        public string ProductShortNameStr { get; set; }

        /// <summary>
        /// Has no setter, so Realm does not store it. Each access converts ProductShortNameStr with
        /// SdConvert.GetEnum, so queries must filter on ProductShortNameStr.
        /// </summary>
        public ProductName.ProductShortName ProductShortName =>
            SdConvert.GetEnum<ProductName.ProductShortName>(ProductShortNameStr);
    }
}
