/*
 * Realm-persisted record of eight text values, among them a directory path and its scan settings.
 * Each property uses its private backing field while the object is unmanaged and switches to the
 * realm's GetValue and SetValue once IsManaged is true. The nested RealmHelper lets Realm create
 * instances. When the object is added, the helper pushes the values held in the backing fields
 * into the realm through those same setters. The type declares no primary key.
 */
using System;

namespace Diag.Database.Models.Sep
{
    /// <summary>
    /// Preserve with a first argument of true keeps every member when a linker trims the app. Woven
    /// points Realm at the nested RealmHelper for creating instances and copying values in.
    /// </summary>
    [Realms.Preserve(true, false)]
    [Realms.Woven(typeof(SepmCeDir.RealmHelper))]
    public sealed class SepmCeDir : Realms.RealmObject
    {
        /// <summary>
        /// These fields hold the values only while the object is unmanaged. Once it is in a realm,
        /// the getters read the stored columns instead and setters no longer update these fields.
        /// </summary>
        private string _policyOverride;
        private string _action;
        private string _scanCategories;
        private string _prefixVariable;
        private string _directoryPath;
        private string _excludeSubDirectories;
        private string _osType;
        private string _scanType;

        /// <summary>
        /// DoNotNotify stops the PropertyChanged library from adding its own notification, because
        /// the setter below already raises one in the unmanaged case.
        /// </summary>
        [PropertyChanged.DoNotNotify]
        [Realms.WovenProperty]
        [Realms.Preserve]
        public string PolicyOverride
        {
            // The string given to GetValue is the stored property name and must match the
            // property. Renaming one without the other points the lookup at a different column.
            get { return IsManaged ? (string)GetValue("PolicyOverride") : _policyOverride; }
            // An unmanaged set stores the field and raises PropertyChanged by hand. A managed set
            // goes straight to the realm through SetValue, so it needs an open write transaction
            // as Realm requires.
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
        public string DirectoryPath
        {
            get { return IsManaged ? (string)GetValue("DirectoryPath") : _directoryPath; }
            set { if (!IsManaged) { _directoryPath = value; RaisePropertyChanged("DirectoryPath"); } else { SetValue("DirectoryPath", value); } }
        }

        [PropertyChanged.DoNotNotify]
        [Realms.WovenProperty]
        [Realms.Preserve]
        public string ExcludeSubDirectories
        {
            get { return IsManaged ? (string)GetValue("ExcludeSubDirectories") : _excludeSubDirectories; }
            set { if (!IsManaged) { _excludeSubDirectories = value; RaisePropertyChanged("ExcludeSubDirectories"); } else { SetValue("ExcludeSubDirectories", value); } }
        }

        [PropertyChanged.DoNotNotify]
        [Realms.WovenProperty]
        [Realms.Preserve]
        public string OSType
        {
            get { return IsManaged ? (string)GetValue("OSType") : _osType; }
            set { if (!IsManaged) { _osType = value; RaisePropertyChanged("OSType"); } else { SetValue("OSType", value); } }
        }

        [PropertyChanged.DoNotNotify]
        [Realms.WovenProperty]
        [Realms.Preserve]
        public string ScanType
        {
            get { return IsManaged ? (string)GetValue("ScanType") : _scanType; }
            set { if (!IsManaged) { _scanType = value; RaisePropertyChanged("ScanType"); } else { SetValue("ScanType", value); } }
        }

        [Realms.Preserve]
        public SepmCeDir()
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
                return new SepmCeDir();
            }

            public Realms.ManagedAccessor CreateAccessor()
            {
                return null;
            }

            /// <summary>
            /// Copies each backing field into the realm through its property setter, which writes
            /// with SetValue once the object is managed. With skipDefaults false every field is
            /// written, nulls included. With skipDefaults true a null field is skipped: if only
            /// _directoryPath and _osType are set, just DirectoryPath and OSType are written and
            /// the other six stored values stay as they were.
            /// </summary>
            [Realms.Preserve]
            public void CopyToRealm(Realms.IRealmObjectBase instance, bool update, bool skipDefaults)
            {
                var dir = (SepmCeDir)instance;
                if (!skipDefaults || dir._policyOverride != null) { dir.PolicyOverride = dir._policyOverride; }
                if (!skipDefaults || dir._action != null) { dir.Action = dir._action; }
                if (!skipDefaults || dir._scanCategories != null) { dir.ScanCategories = dir._scanCategories; }
                if (!skipDefaults || dir._prefixVariable != null) { dir.PrefixVariable = dir._prefixVariable; }
                if (!skipDefaults || dir._directoryPath != null) { dir.DirectoryPath = dir._directoryPath; }
                if (!skipDefaults || dir._excludeSubDirectories != null) { dir.ExcludeSubDirectories = dir._excludeSubDirectories; }
                if (!skipDefaults || dir._osType != null) { dir.OSType = dir._osType; }
                if (!skipDefaults || dir._scanType != null) { dir.ScanType = dir._scanType; }
            }

            /// <summary>
            /// Returns false with a null value, telling Realm this type has no primary key.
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
