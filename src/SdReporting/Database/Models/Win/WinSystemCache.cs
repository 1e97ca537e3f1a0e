/*
 * Gathers the operating system facts of one Windows machine in plain settable properties, and
 * Create turns them into a new WinSystem realm object. Many values arrive twice, as an integer
 * code and as a string, and both forms are carried across unchanged. ServicePackI is the one
 * derived value: it is computed from ServicePack on each read and is not passed to WinSystem.
 */
using System;
using System.Text.RegularExpressions;
using Realms;

namespace Diag.Database.Models.Win
{
    public sealed class WinSystemCache : IRealmObjectCache
    {
        public string PlatformID
        {
            get;
            set;
        }

        public int EditionId
        {
            get;
            set;
        }

        public string ServicePack
        {
            get;
            set;
        }

        /// <summary>
        /// Takes the first run of digits anywhere in ServicePack, so "Service Pack 2" gives 2 and
        /// "SP3 build 5" gives 3, while a text with no digits gives 0. ServicePack must not be null
        /// when this is read, since Regex.Match throws on null input.
        /// </summary>
        public int ServicePackI
        {
            get
            {
                Match m = Regex.Match(this.ServicePack, "\\d+");
                if (!m.Success)
                {
                    return 0;
                }

                // A run of digits too long for an int makes int.Parse throw OverflowException
                // instead of returning a value.
                return int.Parse(m.Value);
            }
        }

        public string VersionString
        {
            get;
            set;
        }

        public OsSystemVersion Version
        {
            get;
            set;
        }

        public int PlatformTypeI
        {
            get;
            set;
        }

        public string PlatformType
        {
            get;
            set;
        }

        public int OsTypeI
        {
            get;
            set;
        }

        public string OsType
        {
            get;
            set;
        }

        public int OsTypeOldI
        {
            get;
            set;
        }

        public string OsTypeOld
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public string ProductName
        {
            get;
            set;
        }

        public int Architecture
        {
            get;
            set;
        }

        public string Model
        {
            get;
            set;
        }

        public string Licensed
        {
            get;
            set;
        }

        public string Genuine
        {
            get;
            set;
        }

        public string LoadTestSignedDrivers
        {
            get;
            set;
        }

        public string SecureBoot
        {
            get;
            set;
        }

        public string SystemTimeZone
        {
            get;
            set;
        }

        public DateTimeOffset SystemDateTimeUtc
        {
            get;
            set;
        }

        public DateTimeOffset NetworkDateTimeUtc
        {
            get;
            set;
        }

        public double LocalTimeAccuracy
        {
            get;
            set;
        }

        /// <summary>
        /// Builds a fresh WinSystem on each call and copies every one of the stored properties into
        /// it; the derived ServicePackI is not copied.
        /// </summary>
        public RealmObject Create()
        {
            // Version goes through its Clone method rather than being assigned directly, so
            // Version must be set before Create is called, or the call throws
            // NullReferenceException.
            WinSystem realmObject = new()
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

            return realmObject;
        }
    }
}
