/*
 * Holds a monitor name in a plain cache object, and its Create copies that name into a new Realm
 * record of the matching type.
 */
using Realms;

namespace Diag.Database.Models.Dlp
{
    public sealed class DlpEnforcePsSMTPPreventInTrialModeCache:IRealmObjectCache
    {
        public string MonitorName { get; set; }

        public RealmObject Create()
        {
            return new DlpEnforcePsSMTPPreventInTrialMode
            {
                MonitorName = this.MonitorName,
            };
        }
    }

    public sealed class DlpEnforcePsSMTPPreventInTrialMode : RealmObject
    {
        public string MonitorName { get; set; }
    }
}
