/*
 * Stores one logged action as a Realm object: its time, name, description, product, stage, status
 * and status message. Each persisted property reads and writes a private backing field while the
 * object is unmanaged, and goes through GetValue/SetValue by property name once a realm manages
 * it. Product, stage and status are kept as strings, and read-only properties parse them into
 * enums on every read. The nested RealmHelper, tied to the class by the Woven attribute, supplies
 * empty instances and copies the backing-field values into realm storage in CopyToRealm.
 */
using Diag.Lib;
using PropertyChanged;
using Realms;
using System;

#pragma warning disable CA1056 // URI-like properties should not be strings
#pragma warning disable CA1062 // Validate arguments of public methods
#pragma warning disable CA1303 // Do not pass literals as localized parameters
#pragma warning disable CA1704 // Names should not contain underscores
#pragma warning disable CA1707 // Identifiers should not contain underscores

namespace Diag.Database.Models.DalreLin
{
    [Preserve(AllMembers = true)]
    [Woven(typeof(SdLogAction.RealmHelper))]
    public sealed class SdLogAction : RealmObject // Realms
    {
        /// <summary>
        /// Backing fields hold the values only while the object is unmanaged. Once it is managed,
        /// the properties read realm storage instead, and CopyToRealm moves these values across.
        /// </summary>
        private int _Id;
        private DateTimeOffset _DateTimeUtc;
        private string _Description;
        private string _Name;
        private string _ProductShortNameStr;
        private string _StageStr;
        private string _StatusStr;
        private string _StatusMessage;

        /// <summary>
        /// Each persisted property follows this pattern. When unmanaged, the setter stores the
        /// field and raises PropertyChanged itself. When managed, it calls SetValue with the
        /// property name, so that string must match the property name exactly.
        /// </summary>
        [PreserveAttribute]
        [DoNotNotify]
        [WovenProperty]
        public int Id { get => IsManaged ? (int)GetValue("Id") : _Id; set { if (!IsManaged) { _Id = value; RaisePropertyChanged(); } else SetValue("Id", value); } }

        [PreserveAttribute]
        [DoNotNotify]
        [WovenProperty]
        public DateTimeOffset DateTimeUtc { get => IsManaged ? (DateTimeOffset)GetValue("DateTimeUtc") : _DateTimeUtc; set { if (!IsManaged) { _DateTimeUtc = value; RaisePropertyChanged(); } else SetValue("DateTimeUtc", value); } }

        [PreserveAttribute]
        [DoNotNotify]
        [WovenProperty]
        public string Description { get => IsManaged ? (string)GetValue("Description") : _Description; set { if (!IsManaged) { _Description = value; RaisePropertyChanged(); } else SetValue("Description", value); } }

        [PreserveAttribute]
        [DoNotNotify]
        [WovenProperty]
        public string Name { get => IsManaged ? (string)GetValue("Name") : _Name; set { if (!IsManaged) { _Name = value; RaisePropertyChanged(); } else SetValue("Name", value); } }

        [PreserveAttribute]
        [DoNotNotify]
        [WovenProperty]
        public string ProductShortNameStr { get => IsManaged ? (string)GetValue("ProductShortNameStr") : _ProductShortNameStr; set { if (!IsManaged) { _ProductShortNameStr = value; RaisePropertyChanged(); } else SetValue("ProductShortNameStr", value); } }
        /// <summary>
        /// Not persisted: parsed from ProductShortNameStr through SdConvert.GetEnum on every read,
        /// so changing the product means setting the string.
        /// </summary>
        public ProductName.ProductShortName ProductShortName => SdConvert.GetEnum<ProductName.ProductShortName>(ProductShortNameStr);

        [PreserveAttribute]
        [DoNotNotify]
        [WovenProperty]
        public string StageStr { get => IsManaged ? (string)GetValue("StageStr") : _StageStr; set { if (!IsManaged) { _StageStr = value; RaisePropertyChanged(); } else SetValue("StageStr", value); } }
        public SdLogCmd.Enums.StageType Stage => SdConvert.GetEnum<SdLogCmd.Enums.StageType>(StageStr); // Cannot have Stage be a Realm property, as (unfortunately) the type is an enum with flags

        [PreserveAttribute]
        [DoNotNotify]
        [WovenProperty]
        public string StatusStr { get => IsManaged ? (string)GetValue("StatusStr") : _StatusStr; set { if (!IsManaged) { _StatusStr = value; RaisePropertyChanged(); } else SetValue("StatusStr", value); } }
        /// <summary>
        /// Parsed from StatusStr on each read, in the same way as Stage and ProductShortName.
        /// </summary>
        public SdLogCmd.Enums.StatusType Status => SdConvert.GetEnum<SdLogCmd.Enums.StatusType>(StatusStr);

        [PreserveAttribute]
        [DoNotNotify]
        [WovenProperty]
        public string StatusMessage { get => IsManaged ? (string)GetValue("StatusMessage") : _StatusMessage; set { if (!IsManaged) { _StatusMessage = value; RaisePropertyChanged(); } else SetValue("StatusMessage", value); } }


        /// <summary>
        /// Copies every persisted property into an instance made with new, which is therefore
        /// unmanaged. If this object is managed, the values are read out of the realm, so the copy
        /// holds them in its own backing fields.
        /// </summary>
        public SdLogAction Clone() => new SdLogAction
        {
            Id = this.Id,
            DateTimeUtc = this.DateTimeUtc,
            Description = this.Description,
            Name = this.Name,
            ProductShortNameStr = this.ProductShortNameStr,
            StageStr = this.StageStr,
            StatusStr = this.StatusStr,
            StatusMessage = this.StatusMessage
        };

        [PreserveAttribute]
        public SdLogAction()
        {
        }

        #region IRealmObjectHelper

        /// <summary>
        /// The Realm helper for this type: CreateInstance supplies an empty object, CreateAccessor
        /// returns null and TryGetPrimaryKeyValue reports no key.
        /// </summary>
        private class RealmHelper : Realms.Weaving.IRealmObjectHelper
        {
            public IRealmObjectBase CreateInstance() => new SdLogAction();


            public Realms.ManagedAccessor CreateAccessor() => null;

            [PreserveAttribute]
            public void CopyToRealm(IRealmObjectBase instance, bool update, bool skipDefaults)
            {
                var target = (SdLogAction)instance;
                // With skipDefaults set, values still at their defaults (0 or null) are not
                // written and realm storage keeps what it has. For example, _Id 0 is skipped but
                // _Id 5 is written.
                if (!skipDefaults || target._Id != 0) target.Id = target._Id;
                // DateTimeUtc has no default check, so it is written in every case, even when it
                // is default(DateTimeOffset).
                target.DateTimeUtc = target._DateTimeUtc;
                if (!skipDefaults || target._Description != null) target.Description = target._Description;
                if (!skipDefaults || target._Name != null) target.Name = target._Name;
                if (!skipDefaults || target._ProductShortNameStr != null) target.ProductShortNameStr = target._ProductShortNameStr;
                if (!skipDefaults || target._StageStr != null) target.StageStr = target._StageStr;
                if (!skipDefaults || target._StatusStr != null) target.StatusStr = target._StatusStr;
                if (!skipDefaults || target._StatusMessage != null) target.StatusMessage = target._StatusMessage;

            }

            [PreserveAttribute]
            public bool TryGetPrimaryKeyValue(IRealmObjectBase instance, out Realms.RealmValue value)
            {
                // Returns false with a null value for any instance, so the type is handled as
                // having no primary key.
                value = Realms.RealmValue.Null;
                return false;
            }

            [PreserveAttribute]
            public RealmHelper()
            {
            }
        }

        #endregion
    }
}
