/*
 * Pairs a monitor name with a protocol name as a Realm object, fed by a cache class whose Create
 * copies both strings into a fresh unmanaged instance. Until that instance is added to a realm,
 * its setters fill private fields and notify listeners directly. Afterwards, reads and writes use
 * the stored property with the same name.
 */
using Realms;

namespace Diag.Database.Models.Dlp
{
    public sealed class DlpEnforcePsNetworkMonitorProtocolCache : IRealmObjectCache
    {
        public string MonitorName { get; set; }
        public string Protocol { get; set; }

        public RealmObject Create()
        {
            return new DlpEnforcePsNetworkMonitorProtocol
            {
                MonitorName = MonitorName,
                Protocol = Protocol
            };
        }
    }

    [Realms.PreserveAttribute(true, false)]
    public sealed class DlpEnforcePsNetworkMonitorProtocol : RealmObject
    {
        private string _monitorName;
        [PropertyChanged.DoNotNotify]
        [Realms.WovenPropertyAttribute()]
        [Realms.PreserveAttribute()]
        public string MonitorName
        {
            get => IsManaged ? (string)GetValue("MonitorName") : this._monitorName;
            set
            {
                if (!IsManaged)
                {
                    _monitorName = value;
                    RaisePropertyChanged("MonitorName");
                    return;
                }
                SetValue("MonitorName", value);
            }
        }

        private string _protocol;
        [PropertyChanged.DoNotNotify]
        [Realms.WovenPropertyAttribute()]
        [Realms.PreserveAttribute()]
        public string Protocol
        {
            get => IsManaged ? (string)GetValue("Protocol") : this._protocol;
            set
            {
                if (!IsManaged)
                {
                    _protocol = value;
                    RaisePropertyChanged("Protocol");
                    return;
                }
                // A managed setter writes to the realm immediately, so assigning Protocol on a
                // managed object outside a write transaction fails.
                SetValue("Protocol", value);
            }
        }
    }
}
