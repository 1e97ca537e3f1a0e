/*
 * Holds one product's detection and display state as a Realm object keyed by its short name, with
 * titles, version text and resource names. Enum views are computed from the stored strings through
 * SdConvert.GetEnum and are not persisted. Clone makes an unmanaged copy, and Find looks a product
 * up by the enum member's name.
 */
using Diag.Lib;
using Realms;

namespace Diag.Database.Models.DalreLin
{
    [PreserveAttribute(AllMembers = true)]
    public sealed class SdProduct : RealmObject
    {
        public class Enums
        {
            /// <summary>
            /// ThirdPartyAV and BaseEngine share the values of ThirdParty (2) and Support (3), so
            /// comparisons treat both spellings as one value; NONE follows BaseEngine and is 4.
            /// </summary>
            public enum ProductType
            {
                Product,
                Cloud,
                ThirdParty,
                Support,
                // Names the callers use for the same kinds.
                ThirdPartyAV = ThirdParty,
                BaseEngine = Support,
                // No product type: such products are left out of the scan description.
                NONE,
            }
        }

        [PrimaryKey]
        public string ProductShortNameStr { get; set; }
        public ProductName.ProductShortName ProductShortName => SdConvert.GetEnum<ProductName.ProductShortName>(ProductShortNameStr);

        public string ProductTitle { get; set; }

        public string FamilyShortNameStr { get; set; }
        public FamilyName.FamilyShortName FamilyShortName => SdConvert.GetEnum<FamilyName.FamilyShortName>(FamilyShortNameStr);

        public string FamilyTitle { get; set; }

        public bool IsDetectionSkipped { get; set; }
        public bool IsDisplayed { get; set; }
        public bool IsInstalled { get; set; }
        public bool IsDisabled { get; set; }

        // Enum as string
        public string ProductTypeStr { get; set; }
        public SdProduct.Enums.ProductType ProductType => SdConvert.GetEnum<SdProduct.Enums.ProductType>(ProductTypeStr);

        public string VersionDotted { get; set; }
        public string VersionStr { get; set; }
        public string InitFileResource { get; set; }
        public string InstalledReportResource { get; set; }
        public string NotInstalledReportResource { get; set; }

        public SdProduct() : base() { }

        /// <summary>
        /// Copies each stored property; a new stored property must be added here and in
        /// SdProductCache.Create, or copies lose it.
        /// </summary>
        public SdProduct Clone()
        {
            return new SdProduct
            {
                ProductShortNameStr = ProductShortNameStr,
                ProductTitle = ProductTitle,
                FamilyShortNameStr = FamilyShortNameStr,
                FamilyTitle = FamilyTitle,
                IsDetectionSkipped = IsDetectionSkipped,
                IsDisplayed = IsDisplayed,
                IsInstalled = IsInstalled,
                IsDisabled = IsDisabled,
                ProductTypeStr = ProductTypeStr,
                VersionDotted = VersionDotted,
                VersionStr = VersionStr,
                InitFileResource = InitFileResource,
                InstalledReportResource = InstalledReportResource,
                NotInstalledReportResource = NotInstalledReportResource
            };
        }

        /// <summary>
        /// The primary key is the enum member's name, so ProductShortNameStr must be stored exactly
        /// as ProductShortName.ToString() for this lookup to match.
        /// </summary>
        public static SdProduct Find(IDbReader dbReader, ProductName.ProductShortName name)
        {
            return dbReader.Find<SdProduct>(name.ToString());
        }
    }
}
