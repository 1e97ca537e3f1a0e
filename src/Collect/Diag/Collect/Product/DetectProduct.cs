using Diag.Database.Models.DalreLin;

namespace Diag.Collect.Product
{
	/// <summary>
	/// One product entry of the detection script: the values of its SdProduct row, and how it is
	/// detected.
	/// </summary>
	public class DetectProduct
	{
		public ProductName.ProductShortName ProductShortName { get; set; }
		public string ProductTitle { get; set; }
		public FamilyName.FamilyShortName FamilyShortName { get; set; }
		public string FamilyTitle { get; set; }
		public SdProduct.Enums.ProductType ProductType { get; set; }

		/// <summary>
		/// "assembly:type" of the Diag.Product subclass, see Diag.Product.CreateFromDll.
		/// </summary>
		public string InitFileResource { get; set; }
		public string InstalledReportResource { get; set; }
		public string NotInstalledReportResource { get; set; }

		public bool IsDisplayed { get; set; } = true;

		/// <summary>
		/// Set for products that are always present (nothing to detect): DetectBy is not run and the
		/// product counts as installed.
		/// </summary>
		public bool IsDetectionSkipped { get; set; }

		public DetectBy DetectBy { get; set; }

		/// <summary>
		/// Optional: gives VersionStr from the detected dotted version.
		/// </summary>
		public ConvertVersion ConvertVersion { get; set; }

		public bool IsInstalled { get; private set; }
		public string VersionDotted { get; private set; }
		public string VersionStr { get; private set; }

		internal void Detect(UserData userData)
		{
			IsInstalled = false;
			VersionDotted = null;
			VersionStr = null;

			if (IsDetectionSkipped)
			{
				IsInstalled = true;
				return;
			}

			if (DetectBy == null)
			{
				return;
			}

			var (detected, version) = DetectBy.IsDetected(userData);
			if (!detected)
			{
				return;
			}

			IsInstalled = true;
			VersionDotted = version;
			if (ConvertVersion != null && !string.IsNullOrEmpty(version))
			{
				VersionStr = ConvertVersion.From(version);
			}
		}

		internal SdProduct ToSdProduct()
		{
			return new SdProduct
			{
				ProductShortNameStr = ProductShortName.ToString(),
				ProductTitle = ProductTitle,
				FamilyShortNameStr = FamilyShortName.ToString(),
				FamilyTitle = FamilyTitle,
				IsDetectionSkipped = IsDetectionSkipped,
				IsDisplayed = IsDisplayed,
				IsInstalled = IsInstalled,
				IsDisabled = false,
				ProductTypeStr = ProductType.ToString(),
				VersionDotted = VersionDotted,
				VersionStr = VersionStr,
				InitFileResource = InitFileResource,
				InstalledReportResource = InstalledReportResource,
				NotInstalledReportResource = NotInstalledReportResource
			};
		}
	}
}
