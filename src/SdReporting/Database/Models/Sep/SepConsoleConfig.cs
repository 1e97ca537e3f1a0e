/*
 * Holds the console database details and a cloud enrolment flag as a Realm object. A plain cache
 * class builds an unmanaged instance from the same four values through Create. Each property reads
 * and writes its private field until the object is managed, then goes through GetValue and
 * SetValue, and the nested RealmHelper copies the fields in through those setters.
 */
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.Sep
{
    /// <summary>
    /// Auto-properties only; IsCloudEnrolled starts false like any bool, so an unset cache yields a
    /// config marked as not enrolled.
    /// </summary>
    public sealed class SepConsoleConfigCache : IRealmObjectCache
    {
        public string DatabaseProductVersion { get; set; }
        public string DatabaseProductName { get; set; }
        public string DatabaseInstanceEmbedded { get; set; }
        public bool IsCloudEnrolled { get; set; }


        /// <summary>
        /// The returned object is unmanaged, so its values sit in its fields until something adds
        /// it to a realm.
        /// </summary>
        public RealmObject Create()
        {
            return new SepConsoleConfig
            {
                DatabaseProductVersion = DatabaseProductVersion,
                DatabaseProductName = DatabaseProductName,
                DatabaseInstanceEmbedded = DatabaseInstanceEmbedded,
                IsCloudEnrolled = IsCloudEnrolled,
            };
        }
    }

    [Preserve( AllMembers = true )]
    public sealed class SepConsoleConfig : RealmObject
    {
        #region Properties
        [DoNotNotify]
        [Preserve]
        public string DatabaseProductVersion
        {
            // The three string properties share this shape: the field while unmanaged, and the
            // realm value cast to string once managed.
            get => IsManaged ? ( string ) GetValue( nameof( DatabaseProductVersion ) ) : _databaseProductVersion;
            set
            {
                if ( !IsManaged )
                {
                    _databaseProductVersion = value;
                    RaisePropertyChanged( nameof( DatabaseProductVersion ) );
                }
                else
                {
                    SetValue( nameof( DatabaseProductVersion ), value );
                }
            }
        }


        [DoNotNotify]
        [Preserve]
        public string DatabaseProductName
        {
            get => IsManaged ? ( string ) GetValue( nameof( DatabaseProductName ) ) : _databaseProductName;
            set
            {
                if ( !IsManaged )
                {
                    _databaseProductName = value;
                    RaisePropertyChanged( nameof( DatabaseProductName ) );
                }
                else
                {
                    SetValue( nameof( DatabaseProductName ), value );
                }
            }
        }


        [DoNotNotify]
        [Preserve]
        public string DatabaseInstanceEmbedded
        {
            get => IsManaged ? ( string ) GetValue( nameof( DatabaseInstanceEmbedded ) ) : _databaseInstanceEmbedded;
            set
            {
                if ( !IsManaged )
                {
                    _databaseInstanceEmbedded = value;
                    RaisePropertyChanged( nameof( DatabaseInstanceEmbedded ) );
                }
                else
                {
                    SetValue( nameof( DatabaseInstanceEmbedded ), value );
                }
            }
        }

        [DoNotNotify]
        [Preserve]
        public bool IsCloudEnrolled
        {
            // The realm value is cast to bool here; before the object is managed, the field
            // default of false is returned.
            get => IsManaged ? ( bool ) GetValue( nameof( IsCloudEnrolled ) ) : _isCloudEnrolled;
            set
            {
                if ( !IsManaged )
                {
                    _isCloudEnrolled = value;
                    // Raised by hand for unmanaged writes only, since DoNotNotify stops the weaver
                    // from adding a notification.
                    RaisePropertyChanged( nameof( IsCloudEnrolled ) );
                }
                else
                {
                    SetValue( nameof( IsCloudEnrolled ), value );
                }
            }
        }
        #endregion

        #region Properties - Fields
        private string _databaseProductVersion;
        private string _databaseProductName;
        private string _databaseInstanceEmbedded;
        /// <summary>
        /// A plain bool can never be null, so CopyToRealm tests it for true instead of for null.
        /// </summary>
        private bool _isCloudEnrolled;
        #endregion
        ////////////////////////////////////////////////////////////////////////

        #region RealmHelper
        [Preserve( AllMembers = true )]
        private class RealmHelper : Realms.Weaving.IRealmObjectHelper
        {
            public IRealmObjectBase CreateInstance() => new SepConsoleConfig();

            public ManagedAccessor CreateAccessor() => null;

            [Preserve]
            public void CopyToRealm( IRealmObjectBase instance, bool update, bool skipDefaults )
            {
                var obj = ( SepConsoleConfig ) instance;
                // Relies on the object already being managed, so each setter takes its SetValue
                // branch.
                if ( !skipDefaults || obj._databaseProductVersion != null ) obj.DatabaseProductVersion = obj._databaseProductVersion;
                if ( !skipDefaults || obj._databaseProductName != null ) obj.DatabaseProductName = obj._databaseProductName;
                if ( !skipDefaults || obj._databaseInstanceEmbedded != null ) obj.DatabaseInstanceEmbedded = obj._databaseInstanceEmbedded;
                // With skipDefaults set, a false flag counts as a default and is skipped, which
                // leaves the realm value as it is. A true flag is always written, and so is false
                // when skipDefaults is off. The three strings above are skipped only when null.
                if ( !skipDefaults || obj._isCloudEnrolled ) obj.IsCloudEnrolled = obj._isCloudEnrolled;
            }

            [Preserve]
            public bool TryGetPrimaryKeyValue( IRealmObjectBase instance, out RealmValue value )
            {
                // Always returns false with a null value, so no primary key is reported.
                value = RealmValue.Null;
                return false;
            }
        }
        #endregion
    }
}
