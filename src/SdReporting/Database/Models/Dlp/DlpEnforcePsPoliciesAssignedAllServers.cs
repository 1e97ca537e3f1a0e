/*
 * Stores a policy group name as a one-property Realm object, with a cache class whose Create
 * copies the name into a new unmanaged instance. Once the object is added to a realm, reads and
 * writes of PolicyGroupName go through the stored property instead of the private field.
 */
using Realms;

namespace Diag.Database.Models.Dlp
{
    public sealed class DlpEnforcePsPoliciesAssignedAllServersCache : IRealmObjectCache
    {
        public string PolicyGroupName { get; set; }

        public RealmObject Create()
        {
            return new DlpEnforcePsPoliciesAssignedAllServers
            {
                PolicyGroupName = PolicyGroupName
            };
        }
    }

    [Realms.PreserveAttribute(true, false)]
    public sealed class DlpEnforcePsPoliciesAssignedAllServers : RealmObject
    {
        private string _policyGroupName;
        [PropertyChanged.DoNotNotify]
        [Realms.WovenPropertyAttribute()]
        [Realms.PreserveAttribute()]
        public string PolicyGroupName
        {
            // The key "PolicyGroupName" must match the persisted property name exactly, including
            // case.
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
    }
}
