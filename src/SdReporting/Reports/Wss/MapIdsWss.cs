/*
 * Reads Wss directory paths, the Wss executable path, the base view and the product identity from
 * an SdMaps using fixed key strings. MapIdsWss holds those keys and turns the stored short-name
 * string into a ProductShortName enum, and then into a display title. MapIdsWssInfo.Create
 * collects every mapped value into one object in a single pass.
 */
using Diag.Lib;

namespace Diag.Reports.Wss
{
    public sealed class MapIdsWss
    {
        /// <summary>
        /// Keys passed to SdMaps.Find; the values are whatever the map stores under them.
        /// </summary>
        public const  string ProgramData    = "Wss.Dir.ProgramData";
        public const  string ProgramFiles   = "Wss.Dir.ProgramFiles";
        public const  string WssadExe       = "Wss.File.WssadExe";
        public const  string BaseView       = "Wss.View.BaseView";
        public const  string ShortName      = "Wss.Info.ShortName";

        /// <summary>
        /// Parses the ShortName map entry with SdConvert.GetEnum; a missing or unrecognised string
        /// is handled however SdConvert handles it.
        /// </summary>
        public static  ProductName.ProductShortName GetFindingShortName(SdMaps sdMaps)
        {
            var shortNameStr   = sdMaps.Find(MapIdsWss.ShortName);
            return SdConvert.GetEnum<ProductName.ProductShortName>(shortNameStr);
        }

        public static string GetFindingComponentTitle(SdMaps sdMaps, ProductName productName) {
            return GetTitleFor(GetFindingShortName(sdMaps), productName);
        }
        /// <summary>
        /// SepAgent gets a fixed title in place of the product's own title, and every other short
        /// name is passed to GetProductTitle. The log line calls GetProductTitle as well, even for
        /// SepAgent.
        /// </summary>
        public static string GetTitleFor(ProductName.ProductShortName shortName, ProductName productName) {
            LogFile.Current.Write($"GetTitleFor ProductShortName: {shortName}, GetProductTitle: {productName.GetProductTitle(shortName)}");
            if (shortName == ProductName.ProductShortName.SepAgent)
                return "Web and Cloud Access Protection";
            return productName.GetProductTitle(shortName);
        }

    }

    public sealed class MapIdsWssInfo
    {
        public string  BaseView      { get; set; }

        public string  ProgramData   { get; set; }
        public string  ProgramFiles  { get; set; }
        public string  WssadExeFile  { get; set; }
        public ProductName.ProductShortName  ProductShortName  { get; set; }

        /// <summary>
        /// The short name is resolved first through GetFindingShortName, and the remaining
        /// properties are plain Find lookups.
        /// </summary>
        public static MapIdsWssInfo Create(SdMaps sdMaps) {
            var shortName      = MapIdsWss.GetFindingShortName(sdMaps);
            var info = new MapIdsWssInfo
            {
                BaseView       = sdMaps.Find(MapIdsWss.BaseView),
                ProgramData    = sdMaps.Find(MapIdsWss.ProgramData),
                ProgramFiles   = sdMaps.Find(MapIdsWss.ProgramFiles),
                WssadExeFile   = sdMaps.Find(MapIdsWss.WssadExe),
                ProductShortName = shortName
            };
            return info;
        }

    }
}
