/*
 * Records a monitor name and its maximum connection setting, both kept as text, in a Realm object
 * and a matching cache class. The cache's Create copies its two properties into a new unmanaged
 * object. That object's setters update backing fields and raise PropertyChanged until it is added
 * to a realm, after which SetValue writes through to stored data.
 */
using Realms;

namespace Diag.Database.Models.Dlp
{
    public sealed class DlpEnforcePsInlineSMTPMaxConnectionCache : IRealmObjectCache
    {
        public string MonitorName { get; set; }
        public string MaxConnections { get; set; }

        /// <summary>
        /// A null MaxConnections on the cache is copied as null, so the new object starts with a
        /// null value for that field.
        /// </summary>
        public RealmObject Create()
        {
            return new DlpEnforcePsInlineSMTPMaxConnection
            {
                MonitorName = MonitorName,
                MaxConnections = MaxConnections
            };
        }
    }

    [Realms.PreserveAttribute(true, false)]
    public sealed class DlpEnforcePsInlineSMTPMaxConnection : RealmObject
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

        private string _maxConnections;
        [PropertyChanged.DoNotNotify]
        [Realms.WovenPropertyAttribute()]
        [Realms.PreserveAttribute()]
        public string MaxConnections
        {
            // The count is stored as a string, so a value such as "10" stays text and callers
            // parse it themselves before comparing or summing.
            get => IsManaged ? (string)GetValue("MaxConnections") : this._maxConnections;
            set
            {
                if (!IsManaged)
                {
                    _maxConnections = value;
                    RaisePropertyChanged("MaxConnections");
                    return;
                }
                SetValue("MaxConnections", value);
            }
        }
    }
}
