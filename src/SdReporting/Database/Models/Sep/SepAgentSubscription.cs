/*
 * Stores one subscription record as a Realm object with seven string values. A plain cache class
 * gathers the same values and turns them into an unmanaged object through Create. Properties keep
 * values in private fields until the object is managed and in the realm afterwards, and the nested
 * RealmHelper moves the field values across by calling the setters. StateType and LicenseType are
 * derived from the State and License strings on each read. A static table turns FeatureName enum
 * values into display names through GetName, which gives "Unknown" for any value it lacks.
 */
using Diag.Lib;
using PropertyChanged;
using Realms;
using System.Collections.Generic;

namespace Diag.Database.Models.Sep
{
    /// <summary>
    /// Plain holder of auto-properties with no Realm state of its own; Create is its path to a
    /// Realm object.
    /// </summary>
    public sealed class SepAgentSubscriptionCache : IRealmObjectCache
    {
        public string FeatureName { get; set; }
        public string SubscriptionName { get; set; }
        public string ServiceEndDate { get; set; }
        public string State { get; set; }
        /// <summary>
        /// Parsed from State each time it is read, so there is no copy to keep in step. Create does
        /// not pass it on, because the Realm class works it out the same way.
        /// </summary>
        public SepAgentSubscription.Enums.StateType StateType { get => SdConvert.GetEnum<SepAgentSubscription.Enums.StateType>( State ); }
        public string License { get; set; }
        public SepAgentSubscription.Enums.LicenseType LicenseType { get => SdConvert.GetEnum<SepAgentSubscription.Enums.LicenseType>( License ); }
        public string SubscriptionState { get; set; }
        public string SubscriptionServiceEndDate { get; set; }


        /// <summary>
        /// Builds a new unmanaged SepAgentSubscription, so every setter stores into its field and
        /// nothing reaches a realm until the object is added to one. Only the seven string values
        /// are copied.
        /// </summary>
        public RealmObject Create()
        {
            return new SepAgentSubscription
            {
                FeatureName = FeatureName,
                SubscriptionName = SubscriptionName,
                ServiceEndDate = ServiceEndDate,
                State = State,
                License = License,
                SubscriptionState = SubscriptionState,
                SubscriptionServiceEndDate = SubscriptionServiceEndDate,
            };
        }
    }

    /// <summary>
    /// Each string property reads and writes a private field while IsManaged is false, and the
    /// realm through GetValue and SetValue once it is true.
    /// </summary>
    [Preserve( AllMembers = true )]
    public sealed class SepAgentSubscription : RealmObject
    {
        #region Enums
        public class Enums
        {
            /// <summary>
            /// Values run in declared order from APP_ISOLATION at 0 to VR_REMEDIATION at 18. TDAD
            /// is pinned at 21, so 19 and 20 have no name.
            /// </summary>
            public enum FeatureName
            {
                APP_ISOLATION,
                APP_CONTROL,
                DISCOVERY,
                MALWARE_PROTECTION,
                BEHAVIORAL_ANALYSIS,
                EXPLOIT_PROTECTION,
                NETWORK_IPS,
                FIREWALL,
                DEVICE_CONTROL,
                COMPLIANCE,
                DETECTION_RESPONSE,
                TELEMETRY,
                AGENT_FRAMEWORK,
                EXCEPTION,
                ASSET_MANAGEMENT,
                LICENSING,
                APP_CONTROL_WHITELIST,
                VR_ASSESSMENT,
                VR_REMEDIATION,
                TDAD = 21,
                /// <summary>
                /// APP_LAST_UNKNOWN is pinned at 999999, and Undefined, which has no value of its
                /// own, follows at 1000000; Undefined has no entry in _mapFeatureNames.
                /// </summary>
                APP_LAST_UNKNOWN = 999999,
                Undefined,
            }
            /// <summary>
            /// Paid is 0, which is also the default value of the enum.
            /// </summary>
            public enum LicenseType
            {
                Paid = 0,
                Trial = 1,
            }
            /// <summary>
            /// NotEntitled is 0, the default of the type, and the alias NotFound below shares that
            /// value, so the two compare equal.
            /// </summary>
            public enum StateType
            {
                NotEntitled = 0,
                Entitled = 1,
                // Name the subscription reader uses for a state that is not entitled.
                NotFound = NotEntitled,
            }
        }
        #endregion
        ////////////////////////////////////////////////////////////////////////

        #region Properties
        [DoNotNotify]
        [Preserve]
        public string FeatureName
        {
            // Like every property here, the getter uses the field before the object is managed and
            // GetValue, cast to string, after.
            get => IsManaged ? ( string ) GetValue( nameof( FeatureName ) ) : _featureName;
            set
            {
                if ( !IsManaged )
                {
                    _featureName = value;
                    // Only the unmanaged branch raises the change by hand, because DoNotNotify
                    // keeps the weaver off this property.
                    RaisePropertyChanged( nameof( FeatureName ) );
                }
                else
                {
                    // A managed write leaves _featureName untouched, so the field can differ from
                    // the stored value.
                    SetValue( nameof( FeatureName ), value );
                }
            }
        }


        [DoNotNotify]
        [Preserve]
        public string SubscriptionName
        {
            get => IsManaged ? ( string ) GetValue( nameof( SubscriptionName ) ) : _subscriptionName;
            set
            {
                if ( !IsManaged )
                {
                    _subscriptionName = value;
                    RaisePropertyChanged( nameof( SubscriptionName ) );
                }
                else
                {
                    SetValue( nameof( SubscriptionName ), value );
                }
            }
        }


        [DoNotNotify]
        [Preserve]
        public string ServiceEndDate
        {
            get => IsManaged ? ( string ) GetValue( nameof( ServiceEndDate ) ) : _serviceEndDate;
            set
            {
                if ( !IsManaged )
                {
                    _serviceEndDate = value;
                    RaisePropertyChanged( nameof( ServiceEndDate ) );
                }
                else
                {
                    SetValue( nameof( ServiceEndDate ), value );
                }
            }
        }


        [DoNotNotify]
        [Preserve]
        public string State
        {
            get => IsManaged ? ( string ) GetValue( nameof( State ) ) : _state;
            set
            {
                if ( !IsManaged )
                {
                    _state = value;
                    RaisePropertyChanged( nameof( State ) );
                }
                else
                {
                    SetValue( nameof( State ), value );
                }
            }
        }

        /// <summary>
        /// Has no setter, so Realm stores nothing for it; it reflects State at the moment it is
        /// read.
        /// </summary>
        public Enums.StateType StateType { get => SdConvert.GetEnum<Enums.StateType>( State ); }


        [DoNotNotify]
        [Preserve]
        public string License
        {
            get => IsManaged ? ( string ) GetValue( nameof( License ) ) : _license;
            set
            {
                if ( !IsManaged )
                {
                    _license = value;
                    RaisePropertyChanged( nameof( License ) );
                }
                else
                {
                    SetValue( nameof( License ), value );
                }
            }
        }

        /// <summary>
        /// Derived from License in the same way; with Paid at 0, the default value is Paid.
        /// </summary>
        public Enums.LicenseType LicenseType { get => SdConvert.GetEnum<Enums.LicenseType>( License ); }


        [DoNotNotify]
        [Preserve]
        public string SubscriptionState
        {
            get => IsManaged ? ( string ) GetValue( nameof( SubscriptionState ) ) : _subscriptionState;
            set
            {
                if ( !IsManaged )
                {
                    _subscriptionState = value;
                    RaisePropertyChanged( nameof( SubscriptionState ) );
                }
                else
                {
                    SetValue( nameof( SubscriptionState ), value );
                }
            }
        }


        [DoNotNotify]
        [Preserve]
        public string SubscriptionServiceEndDate
        {
            get => IsManaged ? ( string ) GetValue( nameof( SubscriptionServiceEndDate ) ) : _subscriptionServiceEndDate;
            set
            {
                if ( !IsManaged )
                {
                    _subscriptionServiceEndDate = value;
                    RaisePropertyChanged( nameof( SubscriptionServiceEndDate ) );
                }
                else
                {
                    SetValue( nameof( SubscriptionServiceEndDate ), value );
                }
            }
        }
        #endregion

        #region Properties - Fields
        /// <summary>
        /// These fields hold the values only while the object is unmanaged; CopyToRealm reads them
        /// when the object enters a realm.
        /// </summary>
        private string _featureName;
        private string _subscriptionName;
        private string _serviceEndDate;
        private string _state;
        private string _license;
        private string _subscriptionState;
        private string _subscriptionServiceEndDate;

        /// <summary>
        /// A static table shared by all instances and read only by GetName. It holds 21 entries,
        /// one for each named FeatureName except Undefined.
        /// </summary>
        private static Dictionary<Enums.FeatureName, string> _mapFeatureNames = new Dictionary<Enums.FeatureName, string>
        {
            { Enums.FeatureName.APP_ISOLATION, "Adaptive Isolation" },
            { Enums.FeatureName.APP_CONTROL, "Application Control" },
            { Enums.FeatureName.DISCOVERY, "Discovery" },
            { Enums.FeatureName.MALWARE_PROTECTION, "Malware Protection" },
            { Enums.FeatureName.BEHAVIORAL_ANALYSIS, "Behavioral Analysis" },
            { Enums.FeatureName.EXPLOIT_PROTECTION, "Exploit Protection" },
            { Enums.FeatureName.NETWORK_IPS, "Network IPS" },
            { Enums.FeatureName.FIREWALL, "Firewall" },
            { Enums.FeatureName.DEVICE_CONTROL, "Device Control" },
            { Enums.FeatureName.COMPLIANCE, "Compliance" },
            { Enums.FeatureName.DETECTION_RESPONSE, "Detection Response" },
            { Enums.FeatureName.TELEMETRY, "Telemetry" },
            { Enums.FeatureName.AGENT_FRAMEWORK, "Agent Framework" },
            { Enums.FeatureName.EXCEPTION, "Exception" },
            { Enums.FeatureName.ASSET_MANAGEMENT, "Asset Management" },
            { Enums.FeatureName.LICENSING, "Licensing" },
            { Enums.FeatureName.APP_CONTROL_WHITELIST, "Application Control Whitelist" },
            { Enums.FeatureName.VR_ASSESSMENT, "Vulnerability Assessment" },
            { Enums.FeatureName.VR_REMEDIATION, "Vulnerability Remediation" },
            { Enums.FeatureName.TDAD, "Threat Defence for Active Directory" },
            { Enums.FeatureName.APP_LAST_UNKNOWN, "Unknown" },
        };
        #endregion
        ////////////////////////////////////////////////////////////////////////

        #region Public Methods
        public SepAgentSubscription Clone()
        {
            // Copies through the getters, so a managed source works as well. The result is
            // unmanaged and belongs to no realm.
            return new SepAgentSubscription
            {
                FeatureName = this.FeatureName,
                SubscriptionName = this.SubscriptionName,
                ServiceEndDate = this.ServiceEndDate,
                State = this.State,
                License = this.License,
                SubscriptionState = this.SubscriptionState,
                SubscriptionServiceEndDate = this.SubscriptionServiceEndDate,
            };
        }

        public static string GetName(Enums.FeatureName featureName)
        {
            // TryGetValue avoids an exception on a missing key. GetName(Undefined) returns
            // "Unknown" because Undefined has no entry, and a cast value such as
            // (Enums.FeatureName)19 does the same; both match the text stored for
            // APP_LAST_UNKNOWN.
            return _mapFeatureNames.TryGetValue( featureName, out var name ) ? name : "Unknown";
        }
        #endregion

        #region RealmHelper
        /// <summary>
        /// Realm's hooks for this type: creating empty instances, copying unmanaged fields in, and
        /// finding a primary key.
        /// </summary>
        [Preserve( AllMembers = true )]
        private class RealmHelper : Realms.Weaving.IRealmObjectHelper
        {
            public IRealmObjectBase CreateInstance() => new SepAgentSubscription();

            public ManagedAccessor CreateAccessor() => null;

            [Preserve]
            public void CopyToRealm( IRealmObjectBase instance, bool update, bool skipDefaults )
            {
                var obj = ( SepAgentSubscription ) instance;
                // Relies on IsManaged already being true, so each setter writes through SetValue;
                // on an unmanaged object it would only store each field onto itself. When
                // skipDefaults is set, a null field is passed over; otherwise every field, null
                // included, is written.
                if ( !skipDefaults || obj._featureName != null ) obj.FeatureName = obj._featureName;
                if ( !skipDefaults || obj._subscriptionName != null ) obj.SubscriptionName = obj._subscriptionName;
                if ( !skipDefaults || obj._serviceEndDate != null ) obj.ServiceEndDate = obj._serviceEndDate;
                if ( !skipDefaults || obj._state != null ) obj.State = obj._state;
                if ( !skipDefaults || obj._license != null ) obj.License = obj._license;
                if ( !skipDefaults || obj._subscriptionState != null ) obj.SubscriptionState = obj._subscriptionState;
                if ( !skipDefaults || obj._subscriptionServiceEndDate != null ) obj.SubscriptionServiceEndDate = obj._subscriptionServiceEndDate;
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
