/*
 * Stores one named map entry per product and map type as a Realm object, with Source and Value
 * text. Enum-typed values are kept as strings, and the getter-only enum views convert them through
 * SdConvert.GetEnum; Realm persists only the settable string properties. CreateId joins product,
 * map type and name into the primary key, and GetNameFromId reads the name back as the last
 * dot-separated piece.
 */
using Diag.Lib;
using Realms;
using System.Text;

namespace Diag.Database.Models.DalreLin
{
    [PreserveAttribute(AllMembers = true)]
    public sealed class SdMap : RealmObject
    {
        /// <summary>
        /// A unique ID for the map entry, made by CreateId from the product short name,
        /// the map type and the name, i.e. "Product.MapType.Name".
        /// </summary>
        [PrimaryKey]
        [PreserveAttribute]
        public string Id { get; set; }

        /// <summary>
        /// Map name
        /// </summary>
        [PreserveAttribute]
        public string Name { get; set; }

        [Indexed]
        [PreserveAttribute]
        public string ProductShortNameStr { get; set; }
        public ProductName.ProductShortName ProductShortName => SdConvert.GetEnum<ProductName.ProductShortName>(ProductShortNameStr);

        [PreserveAttribute]
        public string MapTypeStr { get; set; }
        public SdMap.Enums.MapType MapType => SdConvert.GetEnum<SdMap.Enums.MapType>(MapTypeStr);

        [PreserveAttribute]
        public string Source { get; set; }

        [PreserveAttribute]
        public string Value { get; set; }

        public SdMap() : base() { }

        /// <summary>
        /// Copies every stored property into a new SdMap that no Realm holds yet, so a property
        /// added to the class must also be added here or copies lose it.
        /// </summary>
        public SdMap Clone()
        {
            return new SdMap
            {
                Id = Id,
                MapTypeStr = MapTypeStr,
                Name = Name,
                ProductShortNameStr = ProductShortNameStr,
                Source = Source,
                Value = Value
            };
        }

        public static string CreateId(ProductName.ProductShortName componentShortName, SdMap.Enums.MapType mapType, string name)
        {
            var sb = new StringBuilder();
            var delimiter = ".";
            sb.AppendDelimited(componentShortName.ToString(), delimiter);
            sb.AppendDelimited(mapType.ToString(), delimiter);
            sb.AppendDelimited(name, delimiter);
            return sb.ToString();
        }

        /// <summary>
        /// Takes the text after the last dot, so a name that itself contains dots comes back cut:
        /// "X.File.a.b" gives "b". An id with no dot is returned whole.
        /// </summary>
        public static string GetNameFromId(string id)
        {
            var splits = id.Split('.');
            return splits[splits.Length - 1];
        }

        public class Enums
        {
            public enum MapType
            {
                Dir,
                File,
                Info,
                Other,
                RegKey,
                RegValue,
                View,
                Cmd,
                RegKeyKnown,
                User,
                Setting,
            }
        }
    }
}
