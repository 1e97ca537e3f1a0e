/*
 * Realm-persisted record of five text values, among them an extension list and its scan settings.
 * Each property uses its backing field while unmanaged and the realm once IsManaged is true;
 * unmanaged sets raise PropertyChanged by hand. The nested RealmHelper creates instances, copies
 * the fields into the realm when the object is added and reports no primary key.
 */
using System;

namespace Diag.Database.Models.Sep
{
    [Realms.Preserve(true, false)]
    [Realms.Woven(typeof(SepmCeExtension.RealmHelper))]
    public sealed class SepmCeExtension : Realms.RealmObject
    {
        /// <summary>
        /// These fields are read only while the object is unmanaged. Writes made after it is
        /// managed go to the realm and leave these fields untouched.
        /// </summary>
        private string _policyOverride;
        private string _action;
        private string _scanCategories;
        private string _osType;
        private string _extensions;

        [PropertyChanged.DoNotNotify]
        [Realms.WovenProperty]
        [Realms.Preserve]
        public string PolicyOverride
        {
            // GetValue is keyed by the literal "PolicyOverride", so that string has to stay in
            // step with the stored property name.
            get { return IsManaged ? (string)GetValue("PolicyOverride") : _policyOverride; }
            // An unmanaged set stores and notifies. A managed set goes to the realm through
            // SetValue and so needs an open write transaction.
            set { if (!IsManaged) { _policyOverride = value; RaisePropertyChanged("PolicyOverride"); } else { SetValue("PolicyOverride", value); } }
        }

        [PropertyChanged.DoNotNotify]
        [Realms.WovenProperty]
        [Realms.Preserve]
        public string Action
        {
            get { return IsManaged ? (string)GetValue("Action") : _action; }
            set { if (!IsManaged) { _action = value; RaisePropertyChanged("Action"); } else { SetValue("Action", value); } }
        }

        [PropertyChanged.DoNotNotify]
        [Realms.WovenProperty]
        [Realms.Preserve]
        public string ScanCategories
        {
            get { return IsManaged ? (string)GetValue("ScanCategories") : _scanCategories; }
            set { if (!IsManaged) { _scanCategories = value; RaisePropertyChanged("ScanCategories"); } else { SetValue("ScanCategories", value); } }
        }

        [PropertyChanged.DoNotNotify]
        [Realms.WovenProperty]
        [Realms.Preserve]
        public string OSType
        {
            get { return IsManaged ? (string)GetValue("OSType") : _osType; }
            set { if (!IsManaged) { _osType = value; RaisePropertyChanged("OSType"); } else { SetValue("OSType", value); } }
        }

        /// <summary>
        /// All extensions live in one string; this class does not split, trim or validate it.
        /// </summary>
        [PropertyChanged.DoNotNotify]
        [Realms.WovenProperty]
        [Realms.Preserve]
        public string Extensions
        {
            get { return IsManaged ? (string)GetValue("Extensions") : _extensions; }
            set { if (!IsManaged) { _extensions = value; RaisePropertyChanged("Extensions"); } else { SetValue("Extensions", value); } }
        }

        [Realms.Preserve]
        public SepmCeExtension()
        {
        }

        private class RealmHelper : Realms.Weaving.IRealmObjectHelper
        {
            [Realms.Preserve]
            public RealmHelper()
            {
            }

            public Realms.IRealmObjectBase CreateInstance()
            {
                return new SepmCeExtension();
            }

            public Realms.ManagedAccessor CreateAccessor()
            {
                return null;
            }

            /// <summary>
            /// With skipDefaults true, null fields are skipped so stored values are not
            /// overwritten. For example, with only _extensions set, Extensions alone is written.
            /// With skipDefaults false all five are written, nulls included.
            /// </summary>
            [Realms.Preserve]
            public void CopyToRealm(Realms.IRealmObjectBase instance, bool update, bool skipDefaults)
            {
                var extension = (SepmCeExtension)instance;
                if (!skipDefaults || extension._policyOverride != null) { extension.PolicyOverride = extension._policyOverride; }
                if (!skipDefaults || extension._action != null) { extension.Action = extension._action; }
                if (!skipDefaults || extension._scanCategories != null) { extension.ScanCategories = extension._scanCategories; }
                if (!skipDefaults || extension._osType != null) { extension.OSType = extension._osType; }
                if (!skipDefaults || extension._extensions != null) { extension.Extensions = extension._extensions; }
            }

            /// <summary>
            /// Returns false and a null value: the type has no primary key.
            /// </summary>
            [Realms.Preserve]
            public bool TryGetPrimaryKeyValue(Realms.IRealmObjectBase instance, out Realms.RealmValue value)
            {
                value = Realms.RealmValue.Null;
                return false;
            }
        }
    }
}
