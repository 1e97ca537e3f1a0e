/*
 * Carries the stored values of one SdProduct outside Realm, and Create copies them into a new,
 * unmanaged SdProduct field by field.
 */
using Realms;

namespace Diag.Database.Models.DalreLin
{
    public sealed class SdProductCache : IRealmObjectCache
    {
        /// <summary>
        /// Becomes SdProduct's primary key, so it should be the ProductShortName member name that
        /// SdProduct.Find searches for.
        /// </summary>
        public string ProductShortNameStr { get; set; }
        public string ProductTitle { get; set; }
        public string FamilyShortNameStr { get; set; }
        public string FamilyTitle { get; set; }
        public bool IsDetectionSkipped { get; set; }
        public bool IsDisplayed { get; set; }
        public bool IsInstalled { get; set; }
        public bool IsDisabled { get; set; }
        /// <summary>
        /// Should hold a ProductType member name, since SdProduct reads it back through
        /// SdConvert.GetEnum.
        /// </summary>
        public string ProductTypeStr { get; set; }
        public string VersionDotted { get; set; }
        public string VersionStr { get; set; }
        public string InitFileResource { get; set; }
        public string InstalledReportResource { get; set; }
        public string NotInstalledReportResource { get; set; }

        /// <summary>
        /// Copies the same fields as SdProduct.Clone; a property added to SdProduct is dropped here
        /// unless it is also listed.
        /// </summary>
        public RealmObject Create()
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
    }
}
