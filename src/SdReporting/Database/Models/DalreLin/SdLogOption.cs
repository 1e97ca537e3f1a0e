/*
 * Stores a UiOption string for a product, with a timestamp, as a Realm object. SdLogOptionCache
 * carries the three values as plain properties, and Create turns them into a new unmanaged
 * SdLogOption. In SdLogOption each property uses its backing field while unmanaged and realm
 * storage once managed, and ProductShortName is parsed from the stored string on read. RealmHelper
 * copies the backing fields into the realm and reports no primary key.
 */
using Diag.Database.Models.DalreLin;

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
    public sealed class SdLogOptionCache : IRealmObjectCache
    {
        public DateTimeOffset DateTime { get; set; }
        public string ProductShortNameStr { get; set; }
        public string UiOption { get; set; }

        /// <summary>
        /// Copies the three values as they are; nothing is parsed or checked here.
        /// </summary>
        public Realms.RealmObject Create() => new SdLogOption
        {
            DateTime = DateTime,
            ProductShortNameStr = ProductShortNameStr,
            UiOption = UiOption
        };
    }

    [Preserve(AllMembers = true)]
    [Woven(typeof(SdLogOption.RealmHelper))]
    public sealed class SdLogOption : RealmObject // Realms
    {
        private DateTimeOffset _DateTime;
        private string _ProductShortNameStr;
        private string _UiOption;

        [PreserveAttribute]
        [DoNotNotify]
        [WovenProperty]
        public DateTimeOffset DateTime { get => IsManaged ? (DateTimeOffset)GetValue("DateTime") : _DateTime; set { if (!IsManaged) { _DateTime = value; RaisePropertyChanged(); } else SetValue("DateTime", value); } }

        [PreserveAttribute]
        [DoNotNotify]
        [WovenProperty]
        public string ProductShortNameStr { get => IsManaged ? (string)GetValue("ProductShortNameStr") : _ProductShortNameStr; set { if (!IsManaged) { _ProductShortNameStr = value; RaisePropertyChanged(); } else SetValue("ProductShortNameStr", value); } }
        /// <summary>
        /// Parsed from ProductShortNameStr on every read and never persisted itself.
        /// </summary>
        public ProductName.ProductShortName ProductShortName => SdConvert.GetEnum<ProductName.ProductShortName>(ProductShortNameStr);

        [PreserveAttribute]
        [DoNotNotify]
        [WovenProperty]
        public string UiOption { get => IsManaged ? (string)GetValue("UiOption") : _UiOption; set { if (!IsManaged) { _UiOption = value; RaisePropertyChanged(); } else SetValue("UiOption", value); } }

        /// <summary>
        /// Copies into a new unmanaged instance, reading from realm storage if this one is managed.
        /// </summary>
        public SdLogOption Clone() => new SdLogOption
        {
            DateTime = this.DateTime,
            ProductShortNameStr = this.ProductShortNameStr,
            UiOption = this.UiOption
        };

        [PreserveAttribute]
        public SdLogOption()
        {
        }

        #region IRealmObjectHelper

        private class RealmHelper : Realms.Weaving.IRealmObjectHelper
        {
            public IRealmObjectBase CreateInstance() => new SdLogOption();


            public Realms.ManagedAccessor CreateAccessor() => null;

            [PreserveAttribute]
            public void CopyToRealm(IRealmObjectBase instance, bool update, bool skipDefaults)
            {
                var target = (SdLogOption)instance;
                // DateTime is always written; with skipDefaults set, null strings are left out.
                target.DateTime = target._DateTime;
                if (!skipDefaults || target._ProductShortNameStr != null) target.ProductShortNameStr = target._ProductShortNameStr;
                if (!skipDefaults || target._UiOption != null) target.UiOption = target._UiOption;
            }

            [PreserveAttribute]
            public bool TryGetPrimaryKeyValue(IRealmObjectBase instance, out Realms.RealmValue value)
            {
                // With no primary key, nothing in this type stops two options for the same product
                // from being stored.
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
