/*
 * Describes the operating system as one Realm-persisted object: its edition, service pack,
 * version, platform and OS types, product name, architecture, licensing and boot settings, time
 * zone and clock readings. ServicePackI derives a number from the service pack text on each read.
 * Clone and CloneAsObject copy the settable values, including a copy of the nested Version, into a
 * new unmanaged object. Get reads the stored object back through an IDbReader.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Diag.Database.Models.Win;
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.Os
{
    public sealed class OsSystem : RealmObject, IRealmCloneable<OsSystem>
    {
        /// <summary>
        /// Every stored property carries both attributes; DoNotNotify keeps the PropertyChanged
        /// weaver from adding change notification to it.
        /// </summary>
        [PreserveAttribute]
        [DoNotNotify]
        public string PlatformID { get; set; }
        [PreserveAttribute]
        [DoNotNotify]
        public int EditionId { get; set; }
        [PreserveAttribute]
        [DoNotNotify]
        public string ServicePack { get; set; }

        /// <summary>
        /// Has no setter, so it is recomputed from ServicePack on every read: the first run of
        /// digits is parsed, for example "Service Pack 2" gives 2 and "SP12a" gives 12, while text
        /// with no digit gives 0.
        /// </summary>
        public int ServicePackI { get { var match = new Regex("\\d+").Match(ServicePack); return match.Success ? Int32.Parse(match.Value) : 0; } }
        [PreserveAttribute]
        [DoNotNotify]
        public string VersionString { get; set; }
        [PreserveAttribute]
        [DoNotNotify]
        public OsSystemVersion Version { get; set; }
        [PreserveAttribute]
        [DoNotNotify]
        public int PlatformTypeI { get; set; }
        [PreserveAttribute]
        [DoNotNotify]
        public string PlatformType { get; set; }
        [PreserveAttribute]
        [DoNotNotify]
        public int OsTypeI { get; set; }
        [PreserveAttribute]
        [DoNotNotify]
        public string OsType { get; set; }
        [PreserveAttribute]
        [DoNotNotify]
        public int OsTypeOldI { get; set; }
        [PreserveAttribute]
        [DoNotNotify]
        public string OsTypeOld { get; set; }
        [PreserveAttribute]
        [DoNotNotify]
        public string Name { get; set; }
        [PreserveAttribute]
        [DoNotNotify]
        public string ProductName { get; set; }
        [PreserveAttribute]
        [DoNotNotify]
        public int Architecture { get; set; }
        [PreserveAttribute]
        [DoNotNotify]
        public string Model { get; set; }

        [PreserveAttribute]
        [DoNotNotify]
        public string Licensed { get; set; }
        [PreserveAttribute]
        [DoNotNotify]
        public string Genuine { get; set; }
        [PreserveAttribute]
        [DoNotNotify]
        public string LoadTestSignedDrivers { get; set; }
        [PreserveAttribute]
        [DoNotNotify]
        public string SecureBoot { get; set; }
        [PreserveAttribute]
        [DoNotNotify]
        public string SystemTimeZone { get; set; }
        /// <summary>
        /// Stored as DateTimeOffset, so the offset travels with the UTC readings.
        /// </summary>
        [PreserveAttribute]
        [DoNotNotify]
        public DateTimeOffset SystemDateTimeUtc { get; set; }
        [PreserveAttribute]
        [DoNotNotify]
        public DateTimeOffset NetworkDateTimeUtc { get; set; }
        [PreserveAttribute]
        [DoNotNotify]
        public double LocalTimeAccuracy { get; set; }

        /// <summary>
        /// Copies the settable properties into a new object that belongs to no realm. ServicePackI
        /// is left out because it is derived, and Version is cloned as well, so the copy does not
        /// share that nested object.
        /// </summary>
        public OsSystem Clone() => new OsSystem
        {
	        PlatformID = PlatformID,
	        EditionId = EditionId,
            ServicePack = ServicePack,
            VersionString = VersionString,
            Version = Version.Clone(),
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
            LocalTimeAccuracy = LocalTimeAccuracy,
        };

        /// <summary>
        /// Gives callers that only know the object type the same copy as Clone.
        /// </summary>
        public object CloneAsObject() => Clone();

        /// <summary>
        /// Returns the first OsSystem the reader yields, or null when none is stored.
        /// </summary>
        public static OsSystem Get(IDbReader dbReader) => dbReader.All<OsSystem>().FirstOrDefault();
    }
}
