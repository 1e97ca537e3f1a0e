/*
 * Stores a message source with its incident total as a Realm object, paired with a plain cache
 * class that holds the same two values. Create copies both values into a new, still unmanaged
 * DlpEnforcePsIncidentsSortedByType, which a caller can then add to a realm. From then on,
 * property access goes through the realm instead of the backing fields.
 */
using Realms;

namespace Diag.Database.Models.Dlp
{
    public sealed class DlpEnforcePsIncidentsSortedByTypeCache : IRealmObjectCache
    {
        public string MessageSource { get; set; }
        public int TotalIncidents { get; set; }

        /// <summary>
        /// Each call builds a new object, and nothing ties it back to this cache after the copy.
        /// </summary>
        public RealmObject Create()
        {
            return new DlpEnforcePsIncidentsSortedByType
            {
                MessageSource = MessageSource,
                TotalIncidents = TotalIncidents
            };
        }
    }

    [Realms.PreserveAttribute(true, false)]
    public sealed class DlpEnforcePsIncidentsSortedByType : RealmObject
    {
        private string _messageSource;
        [PropertyChanged.DoNotNotify]
        [Realms.WovenPropertyAttribute()]
        [Realms.PreserveAttribute()]
        public string MessageSource
        {
            get => IsManaged ? (string)GetValue("MessageSource") : this._messageSource;
            set
            {
                if (!IsManaged)
                {
                    _messageSource = value;
                    RaisePropertyChanged("MessageSource");
                    return;
                }
                SetValue("MessageSource", value);
            }
        }

        private int _totalIncidents;
        [PropertyChanged.DoNotNotify]
        [Realms.WovenPropertyAttribute()]
        [Realms.PreserveAttribute()]
        public int TotalIncidents
        {
            // An unmanaged instance whose total was never assigned reads 0 here, the int default
            // of the backing field.
            get => IsManaged ? (int)GetValue("TotalIncidents") : this._totalIncidents;
            set
            {
                if (!IsManaged)
                {
                    _totalIncidents = value;
                    RaisePropertyChanged("TotalIncidents");
                    return;
                }
                SetValue("TotalIncidents", value);
            }
        }
    }
}
