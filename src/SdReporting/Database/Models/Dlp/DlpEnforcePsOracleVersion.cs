/*
 * Keeps a single banner string as a Realm object, created from a one-field cache class whose
 * Create copies Banner into a new unmanaged instance. The Banner accessor reads its field until
 * the object is managed, then reads the realm's stored value.
 */
using Realms;

namespace Diag.Database.Models.Dlp
{
    public sealed class DlpEnforcePsOracleVersionCache : IRealmObjectCache
    {
        public string Banner { get; set; }

        /// <summary>
        /// A null Banner on the cache is copied as null.
        /// </summary>
        public RealmObject Create()
        {
            return new DlpEnforcePsOracleVersion
            {
                Banner = Banner
            };
        }
    }

    [Realms.PreserveAttribute(true, false)]
    public sealed class DlpEnforcePsOracleVersion : RealmObject
    {
        private string _banner;
        [PropertyChanged.DoNotNotify]
        [Realms.WovenPropertyAttribute()]
        [Realms.PreserveAttribute()]
        public string Banner
        {
            get => IsManaged ? (string)GetValue("Banner") : this._banner;
            set
            {
                if (!IsManaged)
                {
                    _banner = value;
                    RaisePropertyChanged("Banner");
                    return;
                }
                SetValue("Banner", value);
            }
        }
    }
}
