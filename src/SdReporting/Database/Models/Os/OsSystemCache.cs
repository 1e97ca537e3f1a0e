/*
 * Holds operating system details as a plain object and turns them into a stored OsSystem through
 * Create, which copies each settable property across one to one. ServicePackI is computed whenever
 * it is read from ServicePack, so it is not copied. Version goes through Clone instead of having
 * the same reference assigned.
 */
using System;
using Diag.Database.Models.Win;
using Realms;
using System.Text.RegularExpressions;

namespace Diag.Database.Models.Os
{
    public sealed class OsSystemCache : IRealmObjectCache
    {

        public string PlatformID { get; set; }

        public int EditionId { get; set; }

        public string ServicePack { get; set; }
        /// <summary>
        /// Parses the first run of digits in ServicePack, so "Service Pack 3" gives 3. A null
        /// ServicePack makes Regex.Match throw, and a digit run too large for int makes int.Parse
        /// throw.
        /// </summary>
        public int ServicePackI
        {
            get
            {
                Match m = Regex.Match(ServicePack, @"\d+");

                // Text that contains no digit yields 0 instead of a parse error.
                if (!m.Success)
                {
                    return 0;
                }

                return int.Parse(m.Value);
            }
        }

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
        /// Version must be set before this call, because Clone is called on it directly. The other
        /// values are assigned as they are.
        /// </summary>
        public RealmObject Create()
        {
            return new OsSystem
            {
                PlatformID = this.PlatformID,
                EditionId = this.EditionId,
                ServicePack = this.ServicePack,
                VersionString = this.VersionString,
                Version = this.Version.Clone(),
                PlatformTypeI = this.PlatformTypeI,
                PlatformType = this.PlatformType,
                OsTypeI = this.OsTypeI,
                OsType = this.OsType,
                OsTypeOldI = this.OsTypeOldI,
                OsTypeOld = this.OsTypeOld,
                Name = this.Name,
                ProductName = this.ProductName,
                Architecture = this.Architecture,
                Model = this.Model,
                Licensed = this.Licensed,
                Genuine = this.Genuine,
                LoadTestSignedDrivers = this.LoadTestSignedDrivers,
                SecureBoot = this.SecureBoot,
                SystemTimeZone = this.SystemTimeZone,
                SystemDateTimeUtc = this.SystemDateTimeUtc,
                NetworkDateTimeUtc = this.NetworkDateTimeUtc,
                LocalTimeAccuracy = this.LocalTimeAccuracy
            };
        }
    }
}
