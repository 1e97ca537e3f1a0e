/*
 * Holds a license summary in memory, so it can be copied, merged and adjusted before anything is
 * written to the database. The copy constructor duplicates another cache, and AddCount folds a
 * further seat count into Count. Create then turns the cached values into a new SyvenorLicense.
 * Status, unlimited and perpetual checks are computed from the stored fields on each read.
 */
namespace Diag.Database.Models.Syvenor {
    using System;
    using System.Linq;
    using Diag.Lib;
    using static Diag.ProductName;
    using Realms;
    using static SyvenorLicense.Enums;
    using static SyvenorLicense;

    /// <summary>
    /// In-memory license summary that can be copied, merged by seat count and turned into a stored
    /// SyvenorLicense through Create.
    /// </summary>
    public sealed class SyvenorLicenseCache : IRealmObjectCache {
        #region Products

        public string ProductShortNameStr { get; set; }

        #endregion Products

        #region License: Structure: Summary

        public bool IsSummary { get; set; }
        public bool IsDuplicate { get; set; }

        public string Name { get; set; }
        public string Version { get; set; }

        public int? ValidDays { get; set; }

        public DateTimeOffset StartDate { get; set; }
        public DateTimeOffset EndDate { get; set; }

        public int? Count { get; set; }

        /// <summary>
        /// A Count equal to any entry of UnlimitedValues means no seat limit, so AddCount leaves
        /// such a count alone.
        /// </summary>
        public bool IsUnlimited { get => UnlimitedValues.Contains(Count); }
        /// <summary>
        /// Perpetual needs both conditions: no end date set, shown by the DateTime.MinValue
        /// sentinel, and no ValidDays.
        /// </summary>
        public bool IsPerpetual { get => EndDate == DateTime.MinValue && ValidDays is null; }

        public int WarnPeriod { get; set; }
        public int GracePeriod { get; set; }

        /// <summary>
        /// Valid, grace and some-about-to-expire statuses count as active. Every other LicStatus
        /// value reads as inactive.
        /// </summary>
        public bool IsActive {
            get {
                switch (LicStatus) {
                    case LicStatus.LicenseValid:
                    case LicStatus.Grace:
                    case LicStatus.SomeAboutToExpire:
                        return true;
                    default:
                        return false;
                }
            }
        }

        public string LicStatusStr { get; set; }
        /// <summary>
        /// Parsed from LicStatusStr on every read, so setting the string is the only way to change
        /// the status.
        /// </summary>
        public LicStatus LicStatus { get => SdConvert.GetEnum<LicStatus>(LicStatusStr); }

        #endregion License: Structure: Summary

        #region License: Structure: Key

        public DateTimeOffset? Expiry { get; set; }
        public int? DaysLeft { get; set; }
        public string LicenseName { get; set; }
        public string SerialNumber { get; set; }
        public string FulfillmentId { get; set; }
        public string SerialId { get; set; }

        public DateTimeOffset SignDate { get; set; }
        public bool IsTrial { get; set; }

        #endregion License: Structure: Key

        #region Records

        public string Source { get; set; }
        public string SourceArchiveId { get; set; }

        #endregion Records

        public SyvenorLicenseCache() { }
        /// <summary>
        /// Copies field by field, so a later AddCount on the copy leaves Count on the source
        /// unchanged.
        /// </summary>
        public SyvenorLicenseCache(SyvenorLicenseCache that) {
            ProductShortNameStr = that.ProductShortNameStr;
            IsSummary = that.IsSummary;
            Name = that.Name;
            Version = that.Version;
            ValidDays = that.ValidDays;
            StartDate = that.StartDate;
            EndDate = that.EndDate;
            Count = that.Count;
            WarnPeriod = that.WarnPeriod;
            GracePeriod = that.GracePeriod;
            LicStatusStr = that.LicStatusStr;
            Expiry = that.Expiry;
            DaysLeft = that.DaysLeft;
            LicenseName = that.LicenseName;
            SerialNumber = that.SerialNumber;
            FulfillmentId = that.FulfillmentId;
            SerialId = that.SerialId;
            SignDate = that.SignDate;
            IsTrial = that.IsTrial;

            Source = that.Source;
            SourceArchiveId = that.SourceArchiveId;
        }

        /// <summary>
        /// Builds a new SyvenorLicense from the cached values and returns it as a RealmObject to
        /// satisfy IRealmObjectCache. It is not added to any realm here.
        /// </summary>
        public RealmObject Create()
            => new SyvenorLicense {
                ProductShortNameStr = this.ProductShortNameStr,
                IsSummary = this.IsSummary,
                IsDuplicate = this.IsDuplicate,
                Name = this.Name,
                Version = this.Version,
                ValidDays = this.ValidDays,
                StartDate = this.StartDate,
                EndDate = this.EndDate,
                Count = this.Count,
                WarnPeriod = this.WarnPeriod,
                GracePeriod = this.GracePeriod,
                LicStatusStr = this.LicStatusStr,
                Expiry = this.Expiry,
                DaysLeft = this.DaysLeft,
                LicenseName = this.LicenseName,
                SerialNumber = this.SerialNumber,
                FulfillmentId = this.FulfillmentId,
                SerialId = this.SerialId,
                IsTrial = this.IsTrial,

                Source = this.Source,
                SourceArchiveId = this.SourceArchiveId,
            };

        /// <summary>
        /// Merges another seat count into this one, for example 5 plus 3 gives 8. If either side is
        /// unlimited, the result is unlimited. A null in either value that is not listed in
        /// UnlimitedValues makes .Value throw InvalidOperationException.
        /// </summary>
        public void AddCount(int? count_to_add) {
            if (this.IsUnlimited) return;
            if (UnlimitedValues.Contains(count_to_add)) {
                // The first UnlimitedValues entry serves as the single marker for unlimited.
                Count = UnlimitedValues[0];
            }
            else {
                Count = Count.Value + count_to_add.Value;
                // A negative total such as 2 plus -5, which gives -3, is stored as null instead of
                // a negative count.
                if (Count < 0) Count = null;
            }
        }
    }
}
