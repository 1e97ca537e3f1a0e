/*
 * Stores customer details as five nullable strings. SdCustInfoCache gathers them as plain
 * properties and Create builds a detached SdCustInfo from them. SdCustInfo holds each value in a
 * private field until it is added to a realm, after which reads and writes go through Realm's
 * GetValue and SetValue, with the nested helper's CopyToRealm moving the fields across at that
 * moment. Clone and Copy move all five values between instances, through the public properties, so
 * they work on managed and unmanaged objects alike.
 */
using Realms;

namespace Diag.Database.Models.DalreLin
{
    /// <summary>
    /// Property bag with no Realm ties; Create copies all five strings into a new SdCustInfo that
    /// no realm manages yet.
    /// </summary>
    public sealed class SdCustInfoCache : IRealmObjectCache
    {
#pragma warning disable CS8632 // The annotation for nullable reference types should only be used in code within a '#nullable' annotations context.
        public string? Name { get; set; }
        public string? Company { get; set; }
        public string? Case { get; set; }
        public string? Contact { get; set; }
        public string? Issue { get; set; }
#pragma warning restore CS8632 // The annotation for nullable reference types should only be used in code within a '#nullable' annotations context.

        public RealmObject Create()
        {
            return new SdCustInfo
            {
                Name = Name,
                Company = Company,
                Case = Case,
                Contact = Contact,
                Issue = Issue
            };
        }
    }

    [global::Realms.WovenAttribute(typeof(RealmHelper))]
    [global::Realms.Preserve(AllMembers = true, Conditional = false)]
    public sealed class SdCustInfo : global::Realms.RealmObject
    {
#pragma warning disable CS8632 // The annotation for nullable reference types should only be used in code within a '#nullable' annotations context.
        [PropertyChanged.DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string? Name
        {
            // Every property follows one pattern: a detached object serves and stores its own
            // field, while a managed one defers to the stored column.
            get => IsManaged ? (string?)GetValue(nameof(Name)) : _Name;
            set
            {
                if (!this.IsManaged)
                {
                    _Name = value;
                    RaisePropertyChanged(nameof(Name));
                    return;
                }

                SetValue(nameof(Name), value);
            }
        }
        string? _Name;

        [PropertyChanged.DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string? Company
        {
            get => IsManaged ? (string?)GetValue(nameof(Company)) : _Company;
            set
            {
                if (!this.IsManaged)
                {
                    _Company = value;
                    RaisePropertyChanged(nameof(Company));
                    return;
                }

                SetValue(nameof(Company), value);
            }
        }
        string? _Company;

        [PropertyChanged.DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string? Case
        {
            get => IsManaged ? (string?)GetValue(nameof(Case)) : _Case;
            set
            {
                if (!this.IsManaged)
                {
                    _Case = value;
                    RaisePropertyChanged(nameof(Case));
                    return;
                }

                SetValue(nameof(Case), value);
            }
        }
        string? _Case;

        [PropertyChanged.DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string? Contact
        {
            get => IsManaged ? (string?)GetValue(nameof(Contact)) : _Contact;
            set
            {
                if (!this.IsManaged)
                {
                    _Contact = value;
                    RaisePropertyChanged(nameof(Contact));
                    return;
                }

                SetValue(nameof(Contact), value);
            }
        }
        string? _Contact;

        [PropertyChanged.DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string? Issue
        {
            get => IsManaged ? (string?)GetValue(nameof(Issue)) : _Issue;
            set
            {
                if (!this.IsManaged)
                {
                    _Issue = value;
                    RaisePropertyChanged(nameof(Issue));
                    return;
                }

                SetValue(nameof(Issue), value);
            }
        }
        string? _Issue;
#pragma warning restore CS8632 // The annotation for nullable reference types should only be used in code within a '#nullable' annotations context.

        /// <summary>
        /// Returns a new, unmanaged object holding the current values; reading from a managed
        /// source pulls them from the realm, so the clone can outlive it or go to another thread.
        /// </summary>
        public SdCustInfo Clone()
        {
            return new SdCustInfo
            {
                Name = Name,
                Company = Company,
                Case = Case,
                Contact = Contact,
                Issue = Issue
            };
        }

        /// <summary>
        /// Overwrites all five values with those of from, null included. If this object is managed,
        /// each assignment is a realm write, which Realm allows only inside a write transaction.
        /// </summary>
        public void Copy(SdCustInfo from)
        {
            Name = from.Name;
            Company = from.Company;
            Case = from.Case;
            Contact = from.Contact;
            Issue = from.Issue;
        }

        [Preserve]
        public SdCustInfo()
        {
        }

        #region redundant code to make Realms stop dumping exceptions in System.Diagnostics Output
        private class RealmHelper : global::Realms.Weaving.IRealmObjectHelper
        {
            public global::Realms.IRealmObjectBase CreateInstance() => new SdCustInfo();
            public ManagedAccessor CreateAccessor() => null;
            [Preserve]
            public void CopyToRealm(global::Realms.IRealmObjectBase instance, bool update, bool skipDefaults)
            {
                var obj = (SdCustInfo)instance;
                // With skipDefaults set, null fields are skipped so stored columns keep their
                // values; otherwise each field is written, null or not.
                if (!skipDefaults || obj._Name is not null)
                    obj.Name = obj._Name;
                if (!skipDefaults || obj._Company is not null)
                    obj.Company = obj._Company;
                if (!skipDefaults || obj._Case is not null)
                    obj.Case = obj._Case;
                if (!skipDefaults || obj._Contact is not null)
                    obj.Contact = obj._Contact;
                if (!skipDefaults || obj._Issue is not null)
                    obj.Issue = obj._Issue;
            }

            [Preserve]
            public bool TryGetPrimaryKeyValue(IRealmObjectBase instance, out global::Realms.RealmValue value)
            {
                // No primary key is declared, so this always reports false with a null value.
                value = global::Realms.RealmValue.Null;
                return false;
            }

            [Preserve]
            public RealmHelper()
            {
            }
        }
        #endregion
    }
}
