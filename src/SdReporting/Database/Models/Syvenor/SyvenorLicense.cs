/*
 * Stores one license record as a Realm object, keeping product, dates, counts, periods and status
 * as plain fields or strings. Each stored property uses its private field until the object is
 * managed, and the realm afterwards. ProductShortName, LicStatus, IsUnlimited, IsPerpetual and
 * IsActive are computed from those values on every read and are never stored. AddCount merges
 * another count into this one and treats a fixed list of sentinel values as unlimited. The nested
 * helper makes blank instances and copies field values into the realm; it reports no primary key,
 * so records are not matched by key.
 */
using System;
using System.Collections.Generic;
using Diag.Lib;
using Realms;
using Realms.Weaving;

namespace Diag.Database.Models.Syvenor
{
        [Preserve(AllMembers = true)]
        [Woven(typeof(RealmHelper))]
        public sealed class SyvenorLicense : RealmObject
        {
                public class Enums
                {
                        /// <summary>
                        /// LicStatusStr holds the text that LicStatus parses into this enum. The
                        /// alias members at the end reuse earlier values, so Valid and LicenseValid
                        /// are both 2 and compare equal. Any switch on LicenseValid, such as
                        /// IsActive's, therefore also matches Valid.
                        /// </summary>
                        public enum LicStatus
                        {
                                Unknown = 0,
                                NotLicensed = 1,
                                LicenseValid = 2,
                                LicenseAboutToExpire = 3,
                                Grace = 4,
                                LicenseExpired = 5,
                                FutureStartDate = 6,
                                SomeAboutToExpire = 7,
                                Perpetual = 8,
                                NotExpired = 9,
                                Unlimited = 10,
                                Revoked = 11,
                                AllPastExpiration = 12,
                                Mixed = 13,
                                // Names the license merge uses for the same states.
                                Valid = LicenseValid,
                                NearExpiration = LicenseAboutToExpire,
                                NearGracePeriod = Grace,
                                Expired = LicenseExpired,
                                NotStarted = FutureStartDate,
                        }
                }

                /// <summary>
                /// These backing fields are used only while the object is unmanaged.
                /// productShortNameStr and licStatusStr start as null even though their properties
                /// are declared non-null, so an unmanaged instance returns null from those getters
                /// until they are set.
                /// </summary>
                private string? productShortNameStr;
                private bool isSummary;
                private bool isDuplicate;
                private string? name;
                private string? version;
                private int? validDays;
                /// <summary>
                /// startDate, endDate and signDate start at DateTimeOffset.MinValue. An endDate
                /// still at MinValue is one half of the IsPerpetual test.
                /// </summary>
                private DateTimeOffset startDate;
                private DateTimeOffset endDate;
                private int? count;
                private int warnPeriod;
                private int gracePeriod;
                private string? licStatusStr;
                private DateTimeOffset? expiry;
                private int? daysLeft;
                private string? licenseName;
                private string? serialNumber;
                private string? fulfillmentId;
                private string? serialId;
                private DateTimeOffset signDate;
                private bool isTrial;
                private string? source;
                private string? sourceArchiveId;

                [Preserve]
                public SyvenorLicense() { /*Nop*/ }
                /// <summary>
                /// Copies every stored value except IsDuplicate through the setters. Because the
                /// new object is unmanaged, IsDuplicate starts false and the other values land in
                /// its backing fields. The source may be managed or unmanaged, since it is read
                /// through its getters.
                /// </summary>
                public SyvenorLicense(SyvenorLicense that)
                {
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

		[Indexed]
		[PropertyChanged.DoNotNotify]
		[Preserve]
		[WovenProperty]
		public string ProductShortNameStr
                {
                        // Indexed, so realm queries filtering on this string can use the index.
                        // CopyToRealm with skipDefaults skips it while it is still null.
                        get => IsManaged ? (string)GetValue(nameof(ProductShortNameStr)) : productShortNameStr!;
                        set
                        {
                                // An unmanaged write stores the field and raises PropertyChanged.
                                // A managed write goes to the realm through SetValue, which Realm
                                // allows only inside a write transaction. Every stored property
                                // below follows this same pattern.
                                if (!IsManaged) { productShortNameStr = value; RaisePropertyChanged(nameof(ProductShortNameStr)); }
                                else SetValue(nameof(ProductShortNameStr), value);
                        }
                }

                /// <summary>
                /// Parsed from ProductShortNameStr through SdConvert.GetEnum on every read and
                /// never stored. To change the product, set ProductShortNameStr.
                /// </summary>
                public ProductName.ProductShortName ProductShortName => SdConvert.GetEnum<ProductName.ProductShortName>(ProductShortNameStr);

		[PropertyChanged.DoNotNotify]
		[Preserve]
		[WovenProperty]
		public bool IsSummary
                {
                        get => IsManaged ? (bool)GetValue(nameof(IsSummary)) : isSummary;
                        set
                        {
                                if (!IsManaged) { isSummary = value; RaisePropertyChanged(nameof(IsSummary)); }
                                else SetValue(nameof(IsSummary), value);
                        }
                }

		[PropertyChanged.DoNotNotify]
		[Preserve]
		[WovenProperty]
		public bool IsDuplicate
                {
                        // The copy constructor does not copy this flag. With skipDefaults,
                        // CopyToRealm writes it only when it is true.
                        get => IsManaged ? (bool)GetValue(nameof(IsDuplicate)) : isDuplicate;
                        set
                        {
                                if (!IsManaged) { isDuplicate = value; RaisePropertyChanged(nameof(IsDuplicate)); }
                                else SetValue(nameof(IsDuplicate), value);
                        }
                }

		[PropertyChanged.DoNotNotify]
		[Preserve]
		[WovenProperty]
		public string? Name
                {
                        get => IsManaged ? (string?)GetValue(nameof(Name)) : name;
                        set
                        {
                                if (!IsManaged) { name = value; RaisePropertyChanged(nameof(Name)); }
                                else SetValue(nameof(Name), value);
                        }
                }

		[PropertyChanged.DoNotNotify]
		[Preserve]
		[WovenProperty]
		public string? Version
                {
                        get => IsManaged ? (string?)GetValue(nameof(Version)) : version;
                        set
                        {
                                if (!IsManaged) { version = value; RaisePropertyChanged(nameof(Version)); }
                                else SetValue(nameof(Version), value);
                        }
                }

		[PropertyChanged.DoNotNotify]
		[Preserve]
		[WovenProperty]
		public int? ValidDays
                {
                        // A null ValidDays is the other half of the IsPerpetual test. CopyToRealm
                        // writes it even when it is null, whatever skipDefaults says.
                        get => IsManaged ? (int?)GetValue(nameof(ValidDays)) : validDays;
                        set
                        {
                                if (!IsManaged) { validDays = value; RaisePropertyChanged(nameof(ValidDays)); }
                                else SetValue(nameof(ValidDays), value);
                        }
                }

		[PropertyChanged.DoNotNotify]
		[Preserve]
		[WovenProperty]
		public DateTimeOffset StartDate
                {
                        get => IsManaged ? (DateTimeOffset)GetValue(nameof(StartDate)) : startDate;
                        set
                        {
                                if (!IsManaged) { startDate = value; RaisePropertyChanged(nameof(StartDate)); }
                                else SetValue(nameof(StartDate), value);
                        }
                }

		[PropertyChanged.DoNotNotify]
		[Preserve]
		[WovenProperty]
		public DateTimeOffset EndDate
                {
                        get => IsManaged ? (DateTimeOffset)GetValue(nameof(EndDate)) : endDate;
                        set
                        {
                                if (!IsManaged) { endDate = value; RaisePropertyChanged(nameof(EndDate)); }
                                else SetValue(nameof(EndDate), value);
                        }
                }

                /// <summary>
                /// True when Count is in UnlimitedValues. A null Count, a Count of 0 and each
                /// listed sentinel all read as unlimited: Count 0 gives true, while Count 5 gives
                /// false.
                /// </summary>
                public bool IsUnlimited => UnlimitedValues.Contains(Count);

		[PropertyChanged.DoNotNotify]
		[Preserve]
		[WovenProperty]
		public int? Count
                {
                        get => IsManaged ? (int?)GetValue(nameof(Count)) : count;
                        set
                        {
                                if (!IsManaged) { count = value; RaisePropertyChanged(nameof(Count)); }
                                else SetValue(nameof(Count), value);
                        }
                }

                /// <summary>
                /// The values that IsUnlimited and AddCount treat as unlimited. Index 0 is null,
                /// and AddCount uses it as the value to store for an unlimited total, so null must
                /// stay first. The list is internal and mutable, and any change to it alters both
                /// members.
                /// </summary>
                internal static List<int?> UnlimitedValues = new List<int?> { null, int.MaxValue, 999999, 0, -1, -int.MaxValue, int.MinValue };

                /// <summary>
                /// Needs both EndDate left at MinValue and no ValidDays. An EndDate at MinValue
                /// with ValidDays 30 gives false, and so does a real EndDate with ValidDays null.
                /// </summary>
                public bool IsPerpetual => EndDate == DateTimeOffset.MinValue && ValidDays == null;
		
		[PropertyChanged.DoNotNotify]
		[Preserve]
		[WovenProperty]
		public int WarnPeriod
                {
                        get => IsManaged ? (int)GetValue(nameof(WarnPeriod)) : warnPeriod;
                        set
                        {
                                if (!IsManaged) { warnPeriod = value; RaisePropertyChanged(nameof(WarnPeriod)); }
                                else SetValue(nameof(WarnPeriod), value);
                        }
                }

		[PropertyChanged.DoNotNotify]
		[Preserve]
		[WovenProperty]
		public int GracePeriod
                {
                        // With skipDefaults, CopyToRealm skips a GracePeriod of 0, and the same
                        // holds for WarnPeriod.
                        get => IsManaged ? (int)GetValue(nameof(GracePeriod)) : gracePeriod;
                        set
                        {
                                if (!IsManaged) { gracePeriod = value; RaisePropertyChanged(nameof(GracePeriod)); }
                                else SetValue(nameof(GracePeriod), value);
                        }
                }

		[PropertyChanged.DoNotNotify]
		[Preserve]
		[WovenProperty]
		public string LicStatusStr
                {
                        // The raw status text. LicStatus and IsActive parse it again on every
                        // read, so they follow any change to it at once.
                        get => IsManaged ? (string)GetValue(nameof(LicStatusStr)) : licStatusStr!;
                        set
                        {
                                if (!IsManaged) { licStatusStr = value; RaisePropertyChanged(nameof(LicStatusStr)); }
                                else SetValue(nameof(LicStatusStr), value);
                        }
                }

                /// <summary>
                /// Computed from LicStatusStr through SdConvert.GetEnum each time it is read;
                /// nothing is cached.
                /// </summary>
                public Enums.LicStatus LicStatus => SdConvert.GetEnum<Enums.LicStatus>(LicStatusStr);

		[PropertyChanged.DoNotNotify]
		[Preserve]
		[WovenProperty]
		public DateTimeOffset? Expiry
                {
                        // Expiry and DaysLeft are nullable, and CopyToRealm writes them
                        // unconditionally, null included.
                        get => IsManaged ? (DateTimeOffset?)GetValue(nameof(Expiry)) : expiry;
                        set
                        {
                                if (!IsManaged) { expiry = value; RaisePropertyChanged(nameof(Expiry)); }
                                else SetValue(nameof(Expiry), value);
                        }
                }

		[PropertyChanged.DoNotNotify]
		[Preserve]
		[WovenProperty]
		public int? DaysLeft
                {
                        get => IsManaged ? (int?)GetValue(nameof(DaysLeft)) : daysLeft;
                        set
                        {
                                if (!IsManaged) { daysLeft = value; RaisePropertyChanged(nameof(DaysLeft)); }
                                else SetValue(nameof(DaysLeft), value);
                        }
                }

		[PropertyChanged.DoNotNotify]
		[Preserve]
		[WovenProperty]
		public string? LicenseName
                {
                        get => IsManaged ? (string?)GetValue(nameof(LicenseName)) : licenseName;
                        set
                        {
                                if (!IsManaged) { licenseName = value; RaisePropertyChanged(nameof(LicenseName)); }
                                else SetValue(nameof(LicenseName), value);
                        }
                }

		[PropertyChanged.DoNotNotify]
		[Preserve]
		[WovenProperty]
		public string? SerialNumber
                {
                        get => IsManaged ? (string?)GetValue(nameof(SerialNumber)) : serialNumber;
                        set
                        {
                                if (!IsManaged) { serialNumber = value; RaisePropertyChanged(nameof(SerialNumber)); }
                                else SetValue(nameof(SerialNumber), value);
                        }
                }

		[PropertyChanged.DoNotNotify]
		[Preserve]
		[WovenProperty]
		public string? FulfillmentId
                {
                        get => IsManaged ? (string?)GetValue(nameof(FulfillmentId)) : fulfillmentId;
                        set
                        {
                                if (!IsManaged) { fulfillmentId = value; RaisePropertyChanged(nameof(FulfillmentId)); }
                                else SetValue(nameof(FulfillmentId), value);
                        }
                }

		[PropertyChanged.DoNotNotify]
		[Preserve]
		[WovenProperty]
		public string? SerialId
                {
                        get => IsManaged ? (string?)GetValue(nameof(SerialId)) : serialId;
                        set
                        {
                                if (!IsManaged) { serialId = value; RaisePropertyChanged(nameof(SerialId)); }
                                else SetValue(nameof(SerialId), value);
                        }
                }

		[PropertyChanged.DoNotNotify]
		[Preserve]
		[WovenProperty]
		public DateTimeOffset SignDate
                {
                        // SignDate is always written by CopyToRealm, so an unset MinValue is
                        // stored as is.
                        get => IsManaged ? (DateTimeOffset)GetValue(nameof(SignDate)) : signDate;
                        set
                        {
                                if (!IsManaged) { signDate = value; RaisePropertyChanged(nameof(SignDate)); }
                                else SetValue(nameof(SignDate), value);
                        }
                }

		[PropertyChanged.DoNotNotify]
		[Preserve]
		[WovenProperty]
		public bool IsTrial
                {
                        get => IsManaged ? (bool)GetValue(nameof(IsTrial)) : isTrial;
                        set
                        {
                                if (!IsManaged) { isTrial = value; RaisePropertyChanged(nameof(IsTrial)); }
                                else SetValue(nameof(IsTrial), value);
                        }
                }

                // 2147483647, 999999, 0, -1, -2147483647, -21474836 (due to xml parsing with int type -- ends up as -2147483648)
                public void AddCount(int? count_to_add)
                {
                        // A Count that is already unlimited stays as it is, whatever is added.
                        // Because null is in the list, a null Count also returns here, so Count is
                        // non-null past this line.
                        if (IsUnlimited) return;
                        // Adding an unlimited amount makes the total unlimited: Count becomes
                        // UnlimitedValues[0], which is null. A null count_to_add also lands here,
                        // because null is in the list, so the ! below never sees null.
                        if (UnlimitedValues.Contains(count_to_add))
                        {
                                Count = UnlimitedValues[0];
                        }
                        else
                        {
                                // Plain addition: Count 5 plus 3 gives 8. A negative total, such
                                // as 5 plus -10 giving -5, becomes null and so unlimited. A total
                                // of exactly 0, such as 5 plus -5, stays 0, which IsUnlimited also
                                // reads as unlimited.
                                Count += count_to_add!.Value;
                                if (Count < 0) Count = null;
                        }
                }

                public bool IsActive
                {
                        get
                        {
                                // Reads LicStatus once, so the string is parsed only once per
                                // call.
                                var status = LicStatus;

                                // LicenseValid, LicenseAboutToExpire and SomeAboutToExpire count
                                // as active, and so do their aliases Valid and NearExpiration,
                                // which share those values. Grace, Perpetual, Unlimited,
                                // NotExpired, Unknown and every other state give false.
                                return status switch
                                {
                                        Enums.LicStatus.LicenseValid or
                                        Enums.LicStatus.LicenseAboutToExpire or
                                        Enums.LicStatus.SomeAboutToExpire => true,
                                        _ => false,
                                };
                        }
                }

		[PropertyChanged.DoNotNotify]
		[Preserve]
		[WovenProperty]
		public string? Source
                {
                        get => IsManaged ? (string?)GetValue(nameof(Source)) : source;
                        set
                        {
                                if (!IsManaged) { source = value; RaisePropertyChanged(nameof(Source)); }
                                else SetValue(nameof(Source), value);
                        }
                }
		[PropertyChanged.DoNotNotify]
		[Preserve]
		[WovenProperty]
		public string? SourceArchiveId
                {
                        get => IsManaged ? (string?)GetValue(nameof(SourceArchiveId)) : sourceArchiveId;
                        set
                        {
                                if (!IsManaged) { sourceArchiveId = value; RaisePropertyChanged(nameof(SourceArchiveId)); }
                                else SetValue(nameof(SourceArchiveId), value);
                        }
                }

                private class RealmHelper : IRealmObjectHelper
                {
                        [Preserve]
                        public RealmHelper() { /*Nop*/ }

                        /// <summary>
                        /// Called by the runtime to get a blank unmanaged instance.
                        /// </summary>
                        public IRealmObjectBase CreateInstance() => new SyvenorLicense();

                        public ManagedAccessor CreateAccessor() => null!;

                        [Preserve]
                        public void CopyToRealm(IRealmObjectBase instance, bool update, bool skipDefaults)
                        {
                                // With skipDefaults, fields still at their default of null, false
                                // or 0 are skipped. ValidDays, StartDate, EndDate, Count, Expiry,
                                // DaysLeft and SignDate are written every time, so a MinValue date
                                // or a null Count is still stored. IsDuplicate is copied here even
                                // though the copy constructor leaves it out.
                                var license = (SyvenorLicense)instance;
                                if (!skipDefaults || license.productShortNameStr != null) license.ProductShortNameStr = license.productShortNameStr!;
                                if (!skipDefaults || license.isSummary) license.IsSummary = license.isSummary;
                                if (!skipDefaults || license.isDuplicate) license.IsDuplicate = license.isDuplicate;
                                if (!skipDefaults || license.name != null) license.Name = license.name;
                                if (!skipDefaults || license.version != null) license.Version = license.version;
                                license.ValidDays = license.validDays;
                                license.StartDate = license.startDate;
                                license.EndDate = license.endDate;
                                license.Count = license.count;
                                if (!skipDefaults || license.warnPeriod != 0) license.WarnPeriod = license.warnPeriod;
                                if (!skipDefaults || license.gracePeriod != 0) license.GracePeriod = license.gracePeriod;
                                if (!skipDefaults || license.licStatusStr != null) license.LicStatusStr = license.licStatusStr!;
                                license.Expiry = license.expiry;
                                license.DaysLeft = license.daysLeft;
                                if (!skipDefaults || license.licenseName != null) license.LicenseName = license.licenseName;
                                if (!skipDefaults || license.serialNumber != null) license.SerialNumber = license.serialNumber;
                                if (!skipDefaults || license.fulfillmentId != null) license.FulfillmentId = license.fulfillmentId;
                                if (!skipDefaults || license.serialId != null) license.SerialId = license.serialId;
                                license.SignDate = license.signDate;
                                if (!skipDefaults || license.isTrial) license.IsTrial = license.isTrial;
                                if (!skipDefaults || license.source != null) license.Source = license.source;
                                if (!skipDefaults || license.sourceArchiveId != null) license.SourceArchiveId = license.sourceArchiveId;
                        }

                        [Preserve]
                        public bool TryGetPrimaryKeyValue(IRealmObjectBase instance, out RealmValue value)
                        {
                                // Returning false with a null value tells the runtime this type
                                // has no primary key. Records cannot be looked up or matched by
                                // key, and equal licenses can sit side by side as separate rows.
                                value = RealmValue.Null;
                                return false;
                        }
                }
        }
}
