using System;

namespace Diag.Collect.Lib
{
	/// <summary>
	/// A product version range in which something (a service, a definition set) is expected:
	/// MinVersion inclusive, MaxVersion exclusive, a null bound is open. Bounds are written as
	/// dotted versions ("14.2", "14.3.4000").
	/// </summary>
	public class VersionCheck
	{
		public string MinVersion { get; set; }
		public string MaxVersion { get; set; }

		public VersionCheck()
		{
		}

		public VersionCheck(string minVersion, string maxVersion)
		{
			MinVersion = minVersion;
			MaxVersion = maxVersion;
		}

		/// <summary>
		/// True when version lies in [MinVersion, MaxVersion). A null version passes only a check
		/// with no bounds.
		/// </summary>
		public bool IsValidVersion(Version version)
		{
			if (!string.IsNullOrEmpty(MinVersion))
			{
				if (version == null || version < new Version(MinVersion)) return false;
			}

			if (!string.IsNullOrEmpty(MaxVersion))
			{
				if (version == null || version >= new Version(MaxVersion)) return false;
			}

			return true;
		}

		/// <summary>
		/// Turns a four-part product version (major.minor.build.ru) into the release-update form the
		/// bounds use, major.minor.ru: "14.3.3384.1000" gives 14.3.1000. Shorter versions are taken
		/// as they are; null, empty or malformed text gives null.
		/// </summary>
		public static Version ToRuVersion(string productVersion)
		{
			if (string.IsNullOrEmpty(productVersion) || !Version.TryParse(productVersion, out var version))
				return null;

			return version.Revision >= 0 ? new Version(version.Major, version.Minor, version.Revision) : version;
		}
	}
}
