/*
 * Realm-persisted policy record of twelve text settings and two integer counters. Each of the
 * fourteen properties reads its backing field until the object is managed, and the realm
 * afterwards. Unmanaged sets raise PropertyChanged by hand. When the object is added, the nested
 * RealmHelper copies the fields into the realm, treating null strings and zero integers as
 * defaults that skipDefaults may skip. Id is an ordinary property, not a primary key.
 */
namespace Diag.Database.Models.Sep
{
    [Realms.Preserve(true, false)]
    [Realms.Woven(typeof(SepmCentralizedExceptionPolicy.RealmHelper))]
    public sealed class SepmCentralizedExceptionPolicy : Realms.RealmObject
    {
        /// <summary>
        /// These backing fields are used only while the object is unmanaged. After it is added the
        /// getters read the realm, and these keep whatever they held at that point.
        /// </summary>
        private string _id;
        private string _name;
        private string _owner;
        /// <summary>
        /// The two integer fields start at 0, which CopyToRealm treats as the default. With
        /// skipDefaults true, an explicit 0 therefore cannot be told apart from an unset value.
        /// </summary>
        private int _shared;
        private int _unlockCount;
        private string _enable;
        private string _lockDetectedProcesses;
        private string _lockDirectory;
        private string _lockDirectoryForTruScan;
        private string _lockUrlDomain;
        private string _lockExtension;
        private string _lockFile;
        private string _lockKnownRisk;
        private string _lockDnsOrHostFileChange;

        [PropertyChanged.DoNotNotify]
        [Realms.WovenProperty]
        [Realms.Preserve]
        public string Id
        {
            // Id carries no key attribute and TryGetPrimaryKeyValue reports no key, so nothing in
            // this class keeps Id values unique.
            get { return IsManaged ? (string)GetValue("Id") : _id; }
            set { if (!IsManaged) { _id = value; RaisePropertyChanged("Id"); } else { SetValue("Id", value); } }
        }

        [PropertyChanged.DoNotNotify]
        [Realms.WovenProperty]
        [Realms.Preserve]
        public string Name
        {
            get { return IsManaged ? (string)GetValue("Name") : _name; }
            set { if (!IsManaged) { _name = value; RaisePropertyChanged("Name"); } else { SetValue("Name", value); } }
        }

        [PropertyChanged.DoNotNotify]
        [Realms.WovenProperty]
        [Realms.Preserve]
        public string Owner
        {
            get { return IsManaged ? (string)GetValue("Owner") : _owner; }
            set { if (!IsManaged) { _owner = value; RaisePropertyChanged("Owner"); } else { SetValue("Owner", value); } }
        }

        [PropertyChanged.DoNotNotify]
        [Realms.WovenProperty]
        [Realms.Preserve]
        public int Shared
        {
            // Cast to int because this property is stored as an integer. The name "Shared" must
            // match the stored property.
            get { return IsManaged ? (int)GetValue("Shared") : _shared; }
            // An unmanaged set stores and notifies. A managed set writes through SetValue, inside
            // the caller's write transaction.
            set { if (!IsManaged) { _shared = value; RaisePropertyChanged("Shared"); } else { SetValue("Shared", value); } }
        }

        [PropertyChanged.DoNotNotify]
        [Realms.WovenProperty]
        [Realms.Preserve]
        public int UnlockCount
        {
            get { return IsManaged ? (int)GetValue("UnlockCount") : _unlockCount; }
            set { if (!IsManaged) { _unlockCount = value; RaisePropertyChanged("UnlockCount"); } else { SetValue("UnlockCount", value); } }
        }

        [PropertyChanged.DoNotNotify]
        [Realms.WovenProperty]
        [Realms.Preserve]
        public string Enable
        {
            // Enable and the Lock settings below are text, not booleans, so this class neither
            // parses nor checks their contents.
            get { return IsManaged ? (string)GetValue("Enable") : _enable; }
            set { if (!IsManaged) { _enable = value; RaisePropertyChanged("Enable"); } else { SetValue("Enable", value); } }
        }

        [PropertyChanged.DoNotNotify]
        [Realms.WovenProperty]
        [Realms.Preserve]
        public string LockDetectedProcesses
        {
            get { return IsManaged ? (string)GetValue("LockDetectedProcesses") : _lockDetectedProcesses; }
            set { if (!IsManaged) { _lockDetectedProcesses = value; RaisePropertyChanged("LockDetectedProcesses"); } else { SetValue("LockDetectedProcesses", value); } }
        }

        [PropertyChanged.DoNotNotify]
        [Realms.WovenProperty]
        [Realms.Preserve]
        public string LockDirectory
        {
            get { return IsManaged ? (string)GetValue("LockDirectory") : _lockDirectory; }
            set { if (!IsManaged) { _lockDirectory = value; RaisePropertyChanged("LockDirectory"); } else { SetValue("LockDirectory", value); } }
        }

        [PropertyChanged.DoNotNotify]
        [Realms.WovenProperty]
        [Realms.Preserve]
        public string LockDirectoryForTruScan
        {
            get { return IsManaged ? (string)GetValue("LockDirectoryForTruScan") : _lockDirectoryForTruScan; }
            set { if (!IsManaged) { _lockDirectoryForTruScan = value; RaisePropertyChanged("LockDirectoryForTruScan"); } else { SetValue("LockDirectoryForTruScan", value); } }
        }

        [PropertyChanged.DoNotNotify]
        [Realms.WovenProperty]
        [Realms.Preserve]
        public string LockURLDomain
        {
            // The stored name is "LockURLDomain", matching the property rather than the
            // _lockUrlDomain field. A rename must change this literal, the one in the setter and
            // the property together.
            get { return IsManaged ? (string)GetValue("LockURLDomain") : _lockUrlDomain; }
            set { if (!IsManaged) { _lockUrlDomain = value; RaisePropertyChanged("LockURLDomain"); } else { SetValue("LockURLDomain", value); } }
        }

        [PropertyChanged.DoNotNotify]
        [Realms.WovenProperty]
        [Realms.Preserve]
        public string LockExtension
        {
            get { return IsManaged ? (string)GetValue("LockExtension") : _lockExtension; }
            set { if (!IsManaged) { _lockExtension = value; RaisePropertyChanged("LockExtension"); } else { SetValue("LockExtension", value); } }
        }

        [PropertyChanged.DoNotNotify]
        [Realms.WovenProperty]
        [Realms.Preserve]
        public string LockFile
        {
            get { return IsManaged ? (string)GetValue("LockFile") : _lockFile; }
            set { if (!IsManaged) { _lockFile = value; RaisePropertyChanged("LockFile"); } else { SetValue("LockFile", value); } }
        }

        [PropertyChanged.DoNotNotify]
        [Realms.WovenProperty]
        [Realms.Preserve]
        public string LockKnownRisk
        {
            get { return IsManaged ? (string)GetValue("LockKnownRisk") : _lockKnownRisk; }
            set { if (!IsManaged) { _lockKnownRisk = value; RaisePropertyChanged("LockKnownRisk"); } else { SetValue("LockKnownRisk", value); } }
        }

        [PropertyChanged.DoNotNotify]
        [Realms.WovenProperty]
        [Realms.Preserve]
        public string LockDnsOrHostFileChange
        {
            get { return IsManaged ? (string)GetValue("LockDnsOrHostFileChange") : _lockDnsOrHostFileChange; }
            set { if (!IsManaged) { _lockDnsOrHostFileChange = value; RaisePropertyChanged("LockDnsOrHostFileChange"); } else { SetValue("LockDnsOrHostFileChange", value); } }
        }

        /// <summary>
        /// Parameterless constructor used by RealmHelper.CreateInstance; Preserve keeps it from
        /// being trimmed.
        /// </summary>
        [Realms.Preserve]
        public SepmCentralizedExceptionPolicy()
        {
        }

        /// <summary>
        /// Realm's helper for this type, named by the Woven attribute on the class; it creates
        /// instances, copies values in and reports the key.
        /// </summary>
        private class RealmHelper : Realms.Weaving.IRealmObjectHelper
        {
            [Realms.Preserve]
            public RealmHelper()
            {
            }

            public Realms.IRealmObjectBase CreateInstance()
            {
                return new SepmCentralizedExceptionPolicy();
            }

            public Realms.ManagedAccessor CreateAccessor()
            {
                return null;
            }

            [Realms.Preserve]
            public void CopyToRealm(Realms.IRealmObjectBase instance, bool update, bool skipDefaults)
            {
                var policy = (SepmCentralizedExceptionPolicy)instance;
                if (!skipDefaults || policy._id != null) { policy.Id = policy._id; }
                if (!skipDefaults || policy._name != null) { policy.Name = policy._name; }
                if (!skipDefaults || policy._owner != null) { policy.Owner = policy._owner; }
                // Take skipDefaults true with _shared = 1 and _unlockCount = 0. Shared is written
                // as 1, but UnlockCount is skipped and the stored value is left unchanged.
                if (!skipDefaults || policy._shared != 0) { policy.Shared = policy._shared; }
                if (!skipDefaults || policy._unlockCount != 0) { policy.UnlockCount = policy._unlockCount; }
                if (!skipDefaults || policy._enable != null) { policy.Enable = policy._enable; }
                if (!skipDefaults || policy._lockDetectedProcesses != null) { policy.LockDetectedProcesses = policy._lockDetectedProcesses; }
                if (!skipDefaults || policy._lockDirectory != null) { policy.LockDirectory = policy._lockDirectory; }
                if (!skipDefaults || policy._lockDirectoryForTruScan != null) { policy.LockDirectoryForTruScan = policy._lockDirectoryForTruScan; }
                if (!skipDefaults || policy._lockUrlDomain != null) { policy.LockURLDomain = policy._lockUrlDomain; }
                if (!skipDefaults || policy._lockExtension != null) { policy.LockExtension = policy._lockExtension; }
                if (!skipDefaults || policy._lockFile != null) { policy.LockFile = policy._lockFile; }
                if (!skipDefaults || policy._lockKnownRisk != null) { policy.LockKnownRisk = policy._lockKnownRisk; }
                if (!skipDefaults || policy._lockDnsOrHostFileChange != null) { policy.LockDnsOrHostFileChange = policy._lockDnsOrHostFileChange; }
            }

            /// <summary>
            /// Returns false and RealmValue.Null to tell Realm the type has no primary key, so each
            /// added policy becomes its own entry even when Id repeats.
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
