/*
 * Realm-persisted record of seven text values for a single file entry, including its path, OS and
 * scan settings. Properties read and write the backing fields until the object is managed, and the
 * realm afterwards. Setting an unmanaged property raises PropertyChanged by hand. When the object
 * is added, the nested RealmHelper copies the fields into the realm through the setters.
 */
using System;

namespace Diag.Database.Models.Sep
{
    [Realms.Preserve(true, false)]
    [Realms.Woven(typeof(SepmCeFile.RealmHelper))]
    public sealed class SepmCeFile : Realms.RealmObject
    {
        /// <summary>
        /// These are values held before the object is added to a realm. Once it is managed, neither
        /// getter nor setter uses them.
        /// </summary>
        private string _policyOverride;
        private string _action;
        private string _scanCategories;
        private string _prefixVariable;
        private string _filePath;
        private string _os;
        private string _scanType;

        /// <summary>
        /// DoNotNotify stops the PropertyChanged library from adding a second notification on top
        /// of the one the setter raises.
        /// </summary>
        [PropertyChanged.DoNotNotify]
        [Realms.WovenProperty]
        [Realms.Preserve]
        public string PolicyOverride
        {
            // The literal "PolicyOverride" names the stored property and must match what the realm
            // holds for this type.
            get { return IsManaged ? (string)GetValue("PolicyOverride") : _policyOverride; }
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
        public string PrefixVariable
        {
            get { return IsManaged ? (string)GetValue("PrefixVariable") : _prefixVariable; }
            set { if (!IsManaged) { _prefixVariable = value; RaisePropertyChanged("PrefixVariable"); } else { SetValue("PrefixVariable", value); } }
        }

        [PropertyChanged.DoNotNotify]
        [Realms.WovenProperty]
        [Realms.Preserve]
        public string FilePath
        {
            get { return IsManaged ? (string)GetValue("FilePath") : _filePath; }
            set { if (!IsManaged) { _filePath = value; RaisePropertyChanged("FilePath"); } else { SetValue("FilePath", value); } }
        }

        [PropertyChanged.DoNotNotify]
        [Realms.WovenProperty]
        [Realms.Preserve]
        public string OS
        {
            // This stored property is named "OS", while the directory model's counterpart is
            // "OSType". Code that reads both types by name cannot use one name for the two.
            get { return IsManaged ? (string)GetValue("OS") : _os; }
            set { if (!IsManaged) { _os = value; RaisePropertyChanged("OS"); } else { SetValue("OS", value); } }
        }

        [PropertyChanged.DoNotNotify]
        [Realms.WovenProperty]
        [Realms.Preserve]
        public string ScanType
        {
            get { return IsManaged ? (string)GetValue("ScanType") : _scanType; }
            set { if (!IsManaged) { _scanType = value; RaisePropertyChanged("ScanType"); } else { SetValue("ScanType", value); } }
        }

        /// <summary>
        /// Parameterless constructor used by RealmHelper.CreateInstance; Preserve keeps it from
        /// being trimmed.
        /// </summary>
        [Realms.Preserve]
        public SepmCeFile()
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
                return new SepmCeFile();
            }

            public Realms.ManagedAccessor CreateAccessor()
            {
                return null;
            }

            [Realms.Preserve]
            public void CopyToRealm(Realms.IRealmObjectBase instance, bool update, bool skipDefaults)
            {
                var file = (SepmCeFile)instance;
                if (!skipDefaults || file._policyOverride != null) { file.PolicyOverride = file._policyOverride; }
                if (!skipDefaults || file._action != null) { file.Action = file._action; }
                if (!skipDefaults || file._scanCategories != null) { file.ScanCategories = file._scanCategories; }
                if (!skipDefaults || file._prefixVariable != null) { file.PrefixVariable = file._prefixVariable; }
                if (!skipDefaults || file._filePath != null) { file.FilePath = file._filePath; }
                if (!skipDefaults || file._os != null) { file.OS = file._os; }
                if (!skipDefaults || file._scanType != null) { file.ScanType = file._scanType; }
            }

            /// <summary>
            /// Returns false with RealmValue.Null because the type has no primary key, so two
            /// objects with the same FilePath are stored as separate entries.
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
