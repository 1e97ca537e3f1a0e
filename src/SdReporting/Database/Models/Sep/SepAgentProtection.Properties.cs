/*
 * Keeps one protection entry as a Realm object. Its six string values live in private fields while
 * the object is unmanaged and in the realm once it is managed. Each property getter and setter
 * checks IsManaged to pick the store, and the nested RealmHelper copies the field values across
 * through those same setters. FeatureIdType and EnabledStatusType have no storage of their own;
 * they are parsed from FeatureId and EnabledStatus on every read. Clone builds a new unmanaged
 * copy from the current values.
 */
using Diag.Lib;
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.Sep
{
    [Preserve( AllMembers = true )]
    public sealed partial class SepAgentProtection : RealmObject
    {
        #region Enums
        /// <summary>
        /// Holds the enum that lets EnabledStatus be read as a typed value.
        /// </summary>
        public class Enums
        {
            /// <summary>
            /// Declared in order, so Unknown is 0 and NotApplicable is 7; the three alias names at
            /// the end take no new numbers.
            /// </summary>
            public enum EnabledStatusType
            {
                Unknown,
                NotInstalled,
                AvailableInLaterVersion,
                Error,
                Enabled,
                Disabled,
                NeedsAttention,
                NotApplicable,
                // Names the callers use for the same states.
                Good = Enabled,
                /// <summary>
                /// NotEnabled shares 5 with Disabled and NotAvailable shares 2 with
                /// AvailableInLaterVersion, as Good shares 4 with Enabled, so the two names in each
                /// pair compare equal.
                /// </summary>
                NotEnabled = Disabled,
                NotAvailable = AvailableInLaterVersion,
            }
        }
        #endregion
        ////////////////////////////////////////////////////////////////////////

        #region Properties
        [DoNotNotify]
        [Preserve]
        [PresentationPrimaryKey]
        public string FeatureId
        {
            // The getter returns the backing field until the object is in a realm; after that it
            // reads the stored value through GetValue and casts it, so a read never mixes the two
            // stores.
            get => IsManaged ? ( string ) GetValue( nameof( FeatureId ) ) : _featureId;
            set
            {
                if ( !IsManaged )
                {
                    _featureId = value;
                    // Raised by hand only in the unmanaged branch, because DoNotNotify keeps the
                    // property weaver from adding its own notification.
                    RaisePropertyChanged( nameof( FeatureId ) );
                }
                else
                {
                    // A managed write goes only to the realm, so _featureId keeps whatever it held
                    // before.
                    SetValue( nameof( FeatureId ), value );
                }
            }
        }

        /// <summary>
        /// Has no setter or field, so Realm keeps nothing for it; it is parsed from FeatureId
        /// through SdConvert.GetEnum on every read and follows FeatureId as soon as that changes.
        /// </summary>
        public SepAgentFeature.Enums.IdType FeatureIdType
        {
            get => SdConvert.GetEnum<SepAgentFeature.Enums.IdType>( FeatureId );
        }


        [DoNotNotify]
        [Preserve]
        public string FeatureName
        {
            get => IsManaged ? ( string ) GetValue( nameof( FeatureName ) ) : _featureName;
            set
            {
                if ( !IsManaged )
                {
                    _featureName = value;
                    RaisePropertyChanged( nameof( FeatureName ) );
                }
                else
                {
                    SetValue( nameof( FeatureName ), value );
                }
            }
        }


        [DoNotNotify]
        [Preserve]
        public string ProtectionName
        {
            get => IsManaged ? ( string ) GetValue( nameof( ProtectionName ) ) : _protectionName;
            set
            {
                if ( !IsManaged )
                {
                    _protectionName = value;
                    RaisePropertyChanged( nameof( ProtectionName ) );
                }
                else
                {
                    SetValue( nameof( ProtectionName ), value );
                }
            }
        }


        [DoNotNotify]
        [Preserve]
        public string EnabledStatus
        {
            get => IsManaged ? ( string ) GetValue( nameof( EnabledStatus ) ) : _enabledStatus;
            set
            {
                if ( !IsManaged )
                {
                    _enabledStatus = value;
                    RaisePropertyChanged( nameof( EnabledStatus ) );
                }
                else
                {
                    SetValue( nameof( EnabledStatus ), value );
                }
            }
        }


        [DoNotNotify]
        [Preserve]
        public string EnabledStatusStr
        {
            get => IsManaged ? ( string ) GetValue( nameof( EnabledStatusStr ) ) : _enabledStatusStr;
            set
            {
                if ( !IsManaged )
                {
                    _enabledStatusStr = value;
                    RaisePropertyChanged( nameof( EnabledStatusStr ) );
                }
                else
                {
                    SetValue( nameof( EnabledStatusStr ), value );
                }
            }
        }

        public Enums.EnabledStatusType EnabledStatusType
        {
            // Derived in the same way, from EnabledStatus; there the names Good and Enabled both
            // stand for 4.
            get => SdConvert.GetEnum<Enums.EnabledStatusType>( EnabledStatus );
        }


        [DoNotNotify]
        [Preserve]
        public string Error
        {
            get => IsManaged ? ( string ) GetValue( nameof( Error ) ) : _error;
            set
            {
                if ( !IsManaged )
                {
                    _error = value;
                    RaisePropertyChanged( nameof( Error ) );
                }
                else
                {
                    SetValue( nameof( Error ), value );
                }
            }
        }
        #endregion

        #region Properties - Fields
        /// <summary>
        /// These fields hold the values only while the object is unmanaged; CopyToRealm reads them
        /// when the object goes into a realm.
        /// </summary>
        private string _featureId;
        private string _featureName;
        private string _protectionName;
        private string _enabledStatus;
        private string _enabledStatusStr;
        private string _error;
        #endregion
        ////////////////////////////////////////////////////////////////////////

        #region Public Methods
        public SepAgentProtection Clone()
        {
            // The new object is unmanaged, so each initializer runs the field branch of its
            // setter. Reading through the getters lets a managed source be copied as well, and the
            // copy stays detached from any realm.
            return new SepAgentProtection
            {
                FeatureId = this.FeatureId,
                FeatureName = this.FeatureName,
                ProtectionName = this.ProtectionName,
                EnabledStatus = this.EnabledStatus,
                EnabledStatusStr = this.EnabledStatusStr,
                Error = this.Error,
            };
        }

        /// <summary>
        /// Gives Realm its hooks for this type: creating empty instances, copying field values into
        /// a realm, and finding a primary key.
        /// </summary>
        [Preserve( AllMembers = true )]
        private class RealmHelper : Realms.Weaving.IRealmObjectHelper
        {
            public IRealmObjectBase CreateInstance() => new SepAgentProtection();

            public ManagedAccessor CreateAccessor() => null;

            [Preserve]
            public void CopyToRealm( IRealmObjectBase instance, bool update, bool skipDefaults)
            {
                var obj = ( SepAgentProtection ) instance;
                // Relies on IsManaged already being true, so each setter takes its SetValue
                // branch; on an unmanaged object it would only write each field back onto itself.
                // When skipDefaults is set, a null field is passed over and the stored value is
                // left alone. Otherwise every field, null included, is written.
                if ( !skipDefaults || obj._featureId != null ) obj.FeatureId = obj._featureId;
                if ( !skipDefaults || obj._featureName != null ) obj.FeatureName = obj._featureName;
                if ( !skipDefaults || obj._protectionName != null ) obj.ProtectionName = obj._protectionName;
                if ( !skipDefaults || obj._enabledStatus != null ) obj.EnabledStatus = obj._enabledStatus;
                if ( !skipDefaults || obj._enabledStatusStr != null ) obj.EnabledStatusStr = obj._enabledStatusStr;
                if ( !skipDefaults || obj._error != null ) obj.Error = obj._error;
            }

            [Preserve]
            public bool TryGetPrimaryKeyValue( IRealmObjectBase instance, out RealmValue value)
            {
                // Always returns false with a null value, so no primary key is reported from here.
                value = RealmValue.Null;
                return false;
            }
        }
        #endregion
    }
}
