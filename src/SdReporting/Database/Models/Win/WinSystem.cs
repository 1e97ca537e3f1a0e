/*
 * Holds one Windows system snapshot as a Realm object: version and edition, platform and OS type
 * as number and text, licensing and boot flags, time zone and clock readings. Clone copies each
 * stored property into a new object, cloning the embedded version, and Get reads the first stored
 * record.
 */
using PropertyChanged;
using Realms;

using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Diag.Database.Models.Win
{
	[Preserve(AllMembers = true)]
	public sealed class WinSystem : RealmObject, IRealmCloneable<WinSystem>
	{
		public string PlatformID { get; set; }
		public int EditionId { get; set; }
		public string ServicePack { get; set; }
		/// <summary>
		/// Parses the first run of digits, so "Service Pack 2" gives 2; null, empty or digitless
		/// text gives 0.
		/// </summary>
		public int ServicePackI => Regex.Match(ServicePack ?? string.Empty, @"\d+") is var match && match.Success ? int.Parse(match.Value) : 0;
		public string VersionString { get; set; }
		public OsSystemVersion Version { get; set; }
		public int PlatformTypeI { get; set; }
		public string PlatformType { get; set; }
		public int OsTypeI { get; set; }
		public string OsType { get; set; }
		public int OsTypeOldI { get; set; }
		public string OsTypeOld { get; set; }
		public string Name { get; set; }
		public string ProductName { get; set; }
		public int Architecture { get; set; }
		public string Model { get; set; }
		public string Licensed { get; set; }
		public string Genuine { get; set; }
		public string LoadTestSignedDrivers { get; set; }
		public string SecureBoot { get; set; }
		public string SystemTimeZone { get; set; }
		public DateTimeOffset SystemDateTimeUtc { get; set; }
		public DateTimeOffset NetworkDateTimeUtc { get; set; }
		public double LocalTimeAccuracy { get; set; }

		/// <summary>
		/// Version goes through its own Clone so the copy gets its own embedded object rather than
		/// the source's; ServicePackI is computed, so it is not copied.
		/// </summary>
		public WinSystem Clone() => new WinSystem
		{
			PlatformID = PlatformID,
			EditionId = EditionId,
			ServicePack = ServicePack,
			VersionString = VersionString,
			Version = Version?.Clone(),
			PlatformTypeI = PlatformTypeI,
			PlatformType = PlatformType,
			OsTypeI = OsTypeI,
			OsType = OsType,
			OsTypeOldI = OsTypeOldI,
			OsTypeOld = OsTypeOld,
			Name = Name,
			ProductName = ProductName,
			Architecture = Architecture,
			Model = Model,
			Licensed = Licensed,
			Genuine = Genuine,
			LoadTestSignedDrivers = LoadTestSignedDrivers,
			SecureBoot = SecureBoot,
			SystemTimeZone = SystemTimeZone,
			SystemDateTimeUtc = SystemDateTimeUtc,
			NetworkDateTimeUtc = NetworkDateTimeUtc,
			LocalTimeAccuracy = LocalTimeAccuracy
		};

		public object CloneAsObject() => Clone();

		/// <summary>
		/// Yields null when no WinSystem is stored.
		/// </summary>
		public static WinSystem Get(IDbReader dbReader) => dbReader.All<WinSystem>().FirstOrDefault();
	}
}
