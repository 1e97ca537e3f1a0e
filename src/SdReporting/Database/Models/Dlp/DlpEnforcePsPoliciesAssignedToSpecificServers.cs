/*
 * Holds a monitor name and a policy group name, and Create copies both into a new
 * DlpEnforcePsPoliciesAssignedToSpecificServers object, one assignment per property.
 */
using Realms;

namespace Diag.Database.Models.Dlp
{
    public sealed class DlpEnforcePsPoliciesAssignedToSpecificServersCache : IRealmObjectCache
    {
        public string MonitorName { get; set; }
        public string PolicyGroupName { get; set; }

        public RealmObject Create()
        {
            return new DlpEnforcePsPoliciesAssignedToSpecificServers
            {
                MonitorName = MonitorName,
                PolicyGroupName = PolicyGroupName
            };
        }
    }
}
