/*
 * Links a scan target to a policy group with an integer active status, as a Realm object plus a
 * cache class of the same three fields. The cache's Create copies all three into a new unmanaged
 * object. Each property then follows one pattern. Before the object is added to a realm, the
 * setter stores into a private field and raises PropertyChanged; after, GetValue and SetValue read
 * and write the realm's stored value by name.
 */
using Realms;

namespace Diag.Database.Models.Dlp
{
    public sealed class DlpEnforcePsPoliciesAssignedtoSpecificScanTargetCache : IRealmObjectCache
    {
        public string ScanTargetName { get; set; }
        public string PolicyGroupName { get; set; }
        public int ActiveStatus { get; set; }

        /// <summary>
        /// ActiveStatus is copied as-is, so a cache whose status was never set passes 0 through.
        /// </summary>
        public RealmObject Create()
        {
            return new DlpEnforcePsPoliciesAssignedtoSpecificScanTarget
            {
                ScanTargetName = ScanTargetName,
                PolicyGroupName = PolicyGroupName,
                ActiveStatus = ActiveStatus
            };
        }
    }

    [Realms.PreserveAttribute(true, false)]
    public sealed class DlpEnforcePsPoliciesAssignedtoSpecificScanTarget : RealmObject
    {
        private string _scanTargetName;
        [PropertyChanged.DoNotNotify]
        [Realms.WovenPropertyAttribute()]
        [Realms.PreserveAttribute()]
        public string ScanTargetName
        {
            get => IsManaged ? (string)GetValue("ScanTargetName") : this._scanTargetName;
            set
            {
                if (!IsManaged)
                {
                    _scanTargetName = value;
                    RaisePropertyChanged("ScanTargetName");
                    return;
                }
                SetValue("ScanTargetName", value);
            }
        }

        private string _policyGroupName;
        [PropertyChanged.DoNotNotify]
        [Realms.WovenPropertyAttribute()]
        [Realms.PreserveAttribute()]
        public string PolicyGroupName
        {
            get => IsManaged ? (string)GetValue("PolicyGroupName") : this._policyGroupName;
            set
            {
                if (!IsManaged)
                {
                    _policyGroupName = value;
                    RaisePropertyChanged("PolicyGroupName");
                    return;
                }
                SetValue("PolicyGroupName", value);
            }
        }

        private int _activeStatus;
        [PropertyChanged.DoNotNotify]
        [Realms.WovenPropertyAttribute()]
        [Realms.PreserveAttribute()]
        public int ActiveStatus
        {
            // The int cast relies on the stored ActiveStatus value being an integer, matching the
            // type declared here.
            get => IsManaged ? (int)GetValue("ActiveStatus") : this._activeStatus;
            set
            {
                if (!IsManaged)
                {
                    // For example, assigning 1 on an unmanaged object sets this field to 1 and
                    // raises PropertyChanged for ActiveStatus without touching any realm.
                    _activeStatus = value;
                    RaisePropertyChanged("ActiveStatus");
                    return;
                }
                SetValue("ActiveStatus", value);
            }
        }
    }
}
