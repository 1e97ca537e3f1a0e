/*
 * Defines a Realm-persisted record whose 31 properties are settings values, all stored as strings
 * except the integer Shared. Each property has two modes, chosen by IsManaged. While the object is
 * unmanaged, the property reads and writes a private backing field and raises PropertyChanged.
 * Once the object belongs to a realm, the same property reads and writes through GetValue and
 * SetValue under a string key. The nested RealmHelper bridges the two modes. Its CopyToRealm
 * pushes the backing-field values into the realm after the object is attached, and its
 * CreateInstance supplies blank instances.
 */
using System;
using System.Runtime.CompilerServices;
using PropertyChanged;
using Realms;
using Realms.Schema;
using Realms.Weaving;

namespace Diag.Database.Models.Sep
{
    /// <summary>
    /// The woven attribute ties this class to its nested RealmHelper. Copying an unmanaged instance
    /// into a realm and creating new instances both go through that helper rather than through this
    /// class directly.
    /// </summary>
    [Realms.PreserveAttribute(true, false)]
    [Realms.WovenAttribute(typeof(SepmLuPolicy.RealmHelper))]
    public sealed class SepmLuPolicy : Realms.RealmObject
    {
        /// <summary>
        /// The backing fields matter only while the object is unmanaged. After the object is
        /// attached, every getter reads the realm instead, so a field keeps whatever value it held
        /// before attachment and goes stale if the stored value changes.
        /// </summary>
        private string id;

        private string name;

        private string owner;

        /// <summary>
        /// This is the only non-string field, so it is the only one whose unset value is 0 rather
        /// than null. CopyToRealm's skipDefaults test treats it differently for that reason.
        /// </summary>
        private int shared;

        /// <summary>
        /// This field and all fields after it are strings, even those with time, count, age or
        /// enable in their names. Nothing in this class parses or range-checks them, so any text,
        /// including empty or null, is stored as given.
        /// </summary>
        private string enable;

        private string liveUpdateServerType;

        private string masterClientBypassTime;

        private string masterClientDeleteUnusedContentsTime;

        private string masterClientMaxDiskCache;

        private string masterClientThreadCount;

        private string masterClientThrottling;

        private string useLiveUpdateServer;

        private string useManagementServer;

        private string useMasterClient;

        private string allowRetry;

        private string dayOfWeek;

        private string scheduleEnable;

        private string scheduleFrequency;

        private string frequencyInterval;

        private string idleDetection;

        private string retryWindow;

        private string startTime;

        private string schedRandomEnabled;

        private string randomizeTime;

        private string avDefinitionAge;

        private string schedAvDefsOlderEnabled;

        private string schedAvDefsFrequency;

        private string disconnectDuration;

        private string schedSEPMFailoverEnabled;

        private string schedSEPMFrequency;

        private string allowLocalScheduleChange;

        private string allowManualLiveUpdate;

        private string allowPatchByLiveUpdate;

        /// <summary>
        /// DoNotNotify keeps the PropertyChanged weaver from adding its own notification to this
        /// setter. The unmanaged branch already calls RaisePropertyChanged by hand, so without the
        /// attribute a change could be announced twice.
        /// </summary>
        [Realms.PreserveAttribute]
        [DoNotNotify]
        [Realms.WovenPropertyAttribute]
        public string Id
        {
            get
            {
                // The IsManaged test picks the source on every read. A fresh instance with id set
                // to "a" returns "a". After the instance is added to a realm and CopyToRealm has
                // run, it returns whatever the realm holds under the key "Id".
                return IsManaged ? (string)GetValue("Id") : id;
            }

            set
            {
                // Unmanaged objects have no realm storage to write to, so the value goes into the
                // backing field only. No transaction is needed on this path.
                if (!IsManaged)
                {
                    id = value;
                    // The event is raised after the field is assigned, so a handler that reads Id
                    // back sees the new value.
                    RaisePropertyChanged("Id");
                    // The early return keeps an unmanaged object from reaching SetValue, which
                    // works only on an object attached to a realm.
                    return;
                }

                // On a managed object this writes into the realm under the key "Id". Realm
                // requires such writes to happen inside a write transaction, so a caller that sets
                // the property outside one gets an exception here.
                SetValue("Id", value);
            }
        }

        [Realms.PreserveAttribute]
        [DoNotNotify]
        [Realms.WovenPropertyAttribute]
        public string Name
        {
            get
            {
                // The string key "Name", not the C# property name, is what GetValue and SetValue
                // look up. Renaming the property without also changing the key in both accessors
                // would leave the two paths pointing at different stored values.
                return IsManaged ? (string)GetValue("Name") : name;
            }

            set
            {
                if (!IsManaged)
                {
                    name = value;
                    RaisePropertyChanged("Name");
                    return;
                }

                SetValue("Name", value);
            }
        }

        [Realms.PreserveAttribute]
        [DoNotNotify]
        [Realms.WovenPropertyAttribute]
        public string Owner
        {
            get
            {
                // A managed read of Owner returns the stored value even when the owner backing
                // field was later changed through reflection or CopyToRealm was skipped; the field
                // is never consulted on this path.
                return IsManaged ? (string)GetValue("Owner") : owner;
            }

            set
            {
                if (!IsManaged)
                {
                    owner = value;
                    RaisePropertyChanged("Owner");
                    return;
                }

                SetValue("Owner", value);
            }
        }

        [Realms.PreserveAttribute]
        [DoNotNotify]
        [Realms.WovenPropertyAttribute]
        public int Shared
        {
            get
            {
                // This getter casts the realm value to int rather than string, matching the int
                // backing field. The storage under "Shared" therefore has to hold an integer for
                // the cast to succeed.
                return IsManaged ? (int)GetValue("Shared") : shared;
            }

            set
            {
                if (!IsManaged)
                {
                    // Assigning 0 here on an unmanaged object is indistinguishable from never
                    // assigning it. That matters when CopyToRealm runs with skipDefaults set,
                    // because a 0 in this field is then not copied.
                    shared = value;
                    RaisePropertyChanged("Shared");
                    return;
                }

                // A managed write of 0 is stored like any other integer. The skipDefaults
                // distinction applies only to the copy step, not to later writes.
                SetValue("Shared", value);
            }
        }

        [Realms.PreserveAttribute]
        [DoNotNotify]
        [Realms.WovenPropertyAttribute]
        public string Enable
        {
            get
            {
                // Enable is text, not a bool. A managed read returns exactly the string stored,
                // such as "true" or "1", and callers must interpret it themselves.
                return IsManaged ? (string)GetValue("Enable") : enable;
            }

            set
            {
                if (!IsManaged)
                {
                    enable = value;
                    RaisePropertyChanged("Enable");
                    return;
                }

                SetValue("Enable", value);
            }
        }

        [Realms.PreserveAttribute]
        [DoNotNotify]
        [Realms.WovenPropertyAttribute]
        public string LiveUpdateServerType
        {
            get
            {
                // Like every string property here, an unset value reads back as null in the
                // unmanaged branch, because the field starts as null.
                return IsManaged ? (string)GetValue("LiveUpdateServerType") : liveUpdateServerType;
            }

            set
            {
                if (!IsManaged)
                {
                    liveUpdateServerType = value;
                    RaisePropertyChanged("LiveUpdateServerType");
                    return;
                }

                SetValue("LiveUpdateServerType", value);
            }
        }

        [Realms.PreserveAttribute]
        [DoNotNotify]
        [Realms.WovenPropertyAttribute]
        public string MasterClientBypassTime
        {
            get
            {
                // The value is kept as a string, so any arithmetic on this time has to be done by
                // callers after parsing it.
                return IsManaged ? (string)GetValue("MasterClientBypassTime") : masterClientBypassTime;
            }

            set
            {
                if (!IsManaged)
                {
                    masterClientBypassTime = value;
                    RaisePropertyChanged("MasterClientBypassTime");
                    return;
                }

                SetValue("MasterClientBypassTime", value);
            }
        }

        [Realms.PreserveAttribute]
        [DoNotNotify]
        [Realms.WovenPropertyAttribute]
        public string MasterClientDeleteUnusedContentsTime
        {
            get
            {
                // The getter and the setter both use the same key literal; a typo in only one of
                // them would make reads and writes use different stored values.
                return IsManaged ? (string)GetValue("MasterClientDeleteUnusedContentsTime") : masterClientDeleteUnusedContentsTime;
            }

            set
            {
                if (!IsManaged)
                {
                    masterClientDeleteUnusedContentsTime = value;
                    RaisePropertyChanged("MasterClientDeleteUnusedContentsTime");
                    return;
                }

                SetValue("MasterClientDeleteUnusedContentsTime", value);
            }
        }

        [Realms.PreserveAttribute]
        [DoNotNotify]
        [Realms.WovenPropertyAttribute]
        public string MasterClientMaxDiskCache
        {
            get
            {
                // The disk-cache size is stored as text with no unit conversion. For example,
                // "500" is stored and returned as "500".
                return IsManaged ? (string)GetValue("MasterClientMaxDiskCache") : masterClientMaxDiskCache;
            }

            set
            {
                if (!IsManaged)
                {
                    masterClientMaxDiskCache = value;
                    RaisePropertyChanged("MasterClientMaxDiskCache");
                    return;
                }

                SetValue("MasterClientMaxDiskCache", value);
            }
        }

        [Realms.PreserveAttribute]
        [DoNotNotify]
        [Realms.WovenPropertyAttribute]
        public string MasterClientThreadCount
        {
            get
            {
                // The thread count is a string as well, so a value such as "4" is not checked
                // against any range before it is stored.
                return IsManaged ? (string)GetValue("MasterClientThreadCount") : masterClientThreadCount;
            }

            set
            {
                if (!IsManaged)
                {
                    masterClientThreadCount = value;
                    RaisePropertyChanged("MasterClientThreadCount");
                    return;
                }

                SetValue("MasterClientThreadCount", value);
            }
        }

        [Realms.PreserveAttribute]
        [DoNotNotify]
        [Realms.WovenPropertyAttribute]
        public string MasterClientThrottling
        {
            get
            {
                // The same two-mode pattern applies here; only the key and backing field differ
                // from the other string properties.
                return IsManaged ? (string)GetValue("MasterClientThrottling") : masterClientThrottling;
            }

            set
            {
                if (!IsManaged)
                {
                    masterClientThrottling = value;
                    RaisePropertyChanged("MasterClientThrottling");
                    return;
                }

                SetValue("MasterClientThrottling", value);
            }
        }

        [Realms.PreserveAttribute]
        [DoNotNotify]
        [Realms.WovenPropertyAttribute]
        public string UseLiveUpdateServer
        {
            get
            {
                // A managed read never touches useLiveUpdateServer, so that field can differ from
                // the stored value after attachment.
                return IsManaged ? (string)GetValue("UseLiveUpdateServer") : useLiveUpdateServer;
            }

            set
            {
                if (!IsManaged)
                {
                    useLiveUpdateServer = value;
                    RaisePropertyChanged("UseLiveUpdateServer");
                    return;
                }

                SetValue("UseLiveUpdateServer", value);
            }
        }

        [Realms.PreserveAttribute]
        [DoNotNotify]
        [Realms.WovenPropertyAttribute]
        public string UseManagementServer
        {
            get
            {
                // The value is returned as stored; whether an empty string and null mean the same
                // thing is left to the code that reads it.
                return IsManaged ? (string)GetValue("UseManagementServer") : useManagementServer;
            }

            set
            {
                if (!IsManaged)
                {
                    useManagementServer = value;
                    RaisePropertyChanged("UseManagementServer");
                    return;
                }

                SetValue("UseManagementServer", value);
            }
        }

        [Realms.PreserveAttribute]
        [DoNotNotify]
        [Realms.WovenPropertyAttribute]
        public string UseMasterClient
        {
            get
            {
                // The setter's unmanaged branch and managed branch never both run on one call,
                // thanks to the early return below.
                return IsManaged ? (string)GetValue("UseMasterClient") : useMasterClient;
            }

            set
            {
                if (!IsManaged)
                {
                    useMasterClient = value;
                    RaisePropertyChanged("UseMasterClient");
                    return;
                }

                SetValue("UseMasterClient", value);
            }
        }

        [Realms.PreserveAttribute]
        [DoNotNotify]
        [Realms.WovenPropertyAttribute]
        public string AllowRetry
        {
            get
            {
                // Retry permission is kept as a string, like the other flag-style properties in
                // this class.
                return IsManaged ? (string)GetValue("AllowRetry") : allowRetry;
            }

            set
            {
                if (!IsManaged)
                {
                    allowRetry = value;
                    RaisePropertyChanged("AllowRetry");
                    return;
                }

                SetValue("AllowRetry", value);
            }
        }

        [Realms.PreserveAttribute]
        [DoNotNotify]
        [Realms.WovenPropertyAttribute]
        public string DayOfWeek
        {
            get
            {
                // This property shares its name with System.DayOfWeek but is a string here. Inside
                // this class the name refers to the property, not the enum type.
                return IsManaged ? (string)GetValue("DayOfWeek") : dayOfWeek;
            }

            set
            {
                if (!IsManaged)
                {
                    dayOfWeek = value;
                    RaisePropertyChanged("DayOfWeek");
                    return;
                }

                SetValue("DayOfWeek", value);
            }
        }

        [Realms.PreserveAttribute]
        [DoNotNotify]
        [Realms.WovenPropertyAttribute]
        public string ScheduleEnable
        {
            get
            {
                // The schedule flag and the following schedule properties are independent values.
                // Nothing here enforces that they agree with one another.
                return IsManaged ? (string)GetValue("ScheduleEnable") : scheduleEnable;
            }

            set
            {
                if (!IsManaged)
                {
                    scheduleEnable = value;
                    RaisePropertyChanged("ScheduleEnable");
                    return;
                }

                SetValue("ScheduleEnable", value);
            }
        }

        [Realms.PreserveAttribute]
        [DoNotNotify]
        [Realms.WovenPropertyAttribute]
        public string ScheduleFrequency
        {
            get
            {
                // The frequency is stored verbatim; no mapping to intervals or enums happens in
                // this class.
                return IsManaged ? (string)GetValue("ScheduleFrequency") : scheduleFrequency;
            }

            set
            {
                if (!IsManaged)
                {
                    scheduleFrequency = value;
                    RaisePropertyChanged("ScheduleFrequency");
                    return;
                }

                SetValue("ScheduleFrequency", value);
            }
        }

        [Realms.PreserveAttribute]
        [DoNotNotify]
        [Realms.WovenPropertyAttribute]
        public string FrequencyInterval
        {
            get
            {
                // An interval such as "2" stays the string "2"; it is not converted to a number or
                // a TimeSpan.
                return IsManaged ? (string)GetValue("FrequencyInterval") : frequencyInterval;
            }

            set
            {
                if (!IsManaged)
                {
                    frequencyInterval = value;
                    RaisePropertyChanged("FrequencyInterval");
                    return;
                }

                SetValue("FrequencyInterval", value);
            }
        }

        [Realms.PreserveAttribute]
        [DoNotNotify]
        [Realms.WovenPropertyAttribute]
        public string IdleDetection
        {
            get
            {
                // The idle-detection value follows the same null-when-unset rule as the other
                // string fields.
                return IsManaged ? (string)GetValue("IdleDetection") : idleDetection;
            }

            set
            {
                if (!IsManaged)
                {
                    idleDetection = value;
                    RaisePropertyChanged("IdleDetection");
                    return;
                }

                SetValue("IdleDetection", value);
            }
        }

        [Realms.PreserveAttribute]
        [DoNotNotify]
        [Realms.WovenPropertyAttribute]
        public string RetryWindow
        {
            get
            {
                // The retry window is text too, so its unit is not recorded anywhere in this
                // class.
                return IsManaged ? (string)GetValue("RetryWindow") : retryWindow;
            }

            set
            {
                if (!IsManaged)
                {
                    retryWindow = value;
                    RaisePropertyChanged("RetryWindow");
                    return;
                }

                SetValue("RetryWindow", value);
            }
        }

        [Realms.PreserveAttribute]
        [DoNotNotify]
        [Realms.WovenPropertyAttribute]
        public string StartTime
        {
            get
            {
                // The start time is stored as whatever string the caller supplies; no date or time
                // parsing is done here.
                return IsManaged ? (string)GetValue("StartTime") : startTime;
            }

            set
            {
                if (!IsManaged)
                {
                    startTime = value;
                    RaisePropertyChanged("StartTime");
                    return;
                }

                SetValue("StartTime", value);
            }
        }

        [Realms.PreserveAttribute]
        [DoNotNotify]
        [Realms.WovenPropertyAttribute]
        public string SchedRandomEnabled
        {
            get
            {
                // The randomization flag and RandomizeTime are stored separately, so either can be
                // set without the other.
                return IsManaged ? (string)GetValue("SchedRandomEnabled") : schedRandomEnabled;
            }

            set
            {
                if (!IsManaged)
                {
                    schedRandomEnabled = value;
                    RaisePropertyChanged("SchedRandomEnabled");
                    return;
                }

                SetValue("SchedRandomEnabled", value);
            }
        }

        [Realms.PreserveAttribute]
        [DoNotNotify]
        [Realms.WovenPropertyAttribute]
        public string RandomizeTime
        {
            get
            {
                // Like the other properties, an unmanaged set raises RandomizeTime's change event,
                // while a managed set goes straight to SetValue.
                return IsManaged ? (string)GetValue("RandomizeTime") : randomizeTime;
            }

            set
            {
                if (!IsManaged)
                {
                    randomizeTime = value;
                    RaisePropertyChanged("RandomizeTime");
                    return;
                }

                SetValue("RandomizeTime", value);
            }
        }

        [Realms.PreserveAttribute]
        [DoNotNotify]
        [Realms.WovenPropertyAttribute]
        public string AvDefinitionAge
        {
            get
            {
                // The definition age is a string. A caller comparing ages must parse it first,
                // since string order would put "10" before "9".
                return IsManaged ? (string)GetValue("AvDefinitionAge") : avDefinitionAge;
            }

            set
            {
                if (!IsManaged)
                {
                    avDefinitionAge = value;
                    RaisePropertyChanged("AvDefinitionAge");
                    return;
                }

                SetValue("AvDefinitionAge", value);
            }
        }

        [Realms.PreserveAttribute]
        [DoNotNotify]
        [Realms.WovenPropertyAttribute]
        public string SchedAvDefsOlderEnabled
        {
            get
            {
                // This getter follows the same pattern as the others, reading the realm only when
                // IsManaged is true.
                return IsManaged ? (string)GetValue("SchedAvDefsOlderEnabled") : schedAvDefsOlderEnabled;
            }

            set
            {
                if (!IsManaged)
                {
                    schedAvDefsOlderEnabled = value;
                    RaisePropertyChanged("SchedAvDefsOlderEnabled");
                    return;
                }

                SetValue("SchedAvDefsOlderEnabled", value);
            }
        }

        [Realms.PreserveAttribute]
        [DoNotNotify]
        [Realms.WovenPropertyAttribute]
        public string SchedAvDefsFrequency
        {
            get
            {
                // The value is returned verbatim from whichever source IsManaged selects.
                return IsManaged ? (string)GetValue("SchedAvDefsFrequency") : schedAvDefsFrequency;
            }

            set
            {
                if (!IsManaged)
                {
                    schedAvDefsFrequency = value;
                    RaisePropertyChanged("SchedAvDefsFrequency");
                    return;
                }

                SetValue("SchedAvDefsFrequency", value);
            }
        }

        [Realms.PreserveAttribute]
        [DoNotNotify]
        [Realms.WovenPropertyAttribute]
        public string DisconnectDuration
        {
            get
            {
                // The disconnect duration is stored as text with no unit attached.
                return IsManaged ? (string)GetValue("DisconnectDuration") : disconnectDuration;
            }

            set
            {
                if (!IsManaged)
                {
                    disconnectDuration = value;
                    RaisePropertyChanged("DisconnectDuration");
                    return;
                }

                SetValue("DisconnectDuration", value);
            }
        }

        [Realms.PreserveAttribute]
        [DoNotNotify]
        [Realms.WovenPropertyAttribute]
        public string SchedSEPMFailoverEnabled
        {
            get
            {
                // This failover flag is a separate string from SchedSEPMFrequency below; neither
                // is derived from the other.
                return IsManaged ? (string)GetValue("SchedSEPMFailoverEnabled") : schedSEPMFailoverEnabled;
            }

            set
            {
                if (!IsManaged)
                {
                    schedSEPMFailoverEnabled = value;
                    RaisePropertyChanged("SchedSEPMFailoverEnabled");
                    return;
                }

                SetValue("SchedSEPMFailoverEnabled", value);
            }
        }

        [Realms.PreserveAttribute]
        [DoNotNotify]
        [Realms.WovenPropertyAttribute]
        public string SchedSEPMFrequency
        {
            get
            {
                // The frequency is read from the realm under "SchedSEPMFrequency" once the object
                // is managed.
                return IsManaged ? (string)GetValue("SchedSEPMFrequency") : schedSEPMFrequency;
            }

            set
            {
                if (!IsManaged)
                {
                    schedSEPMFrequency = value;
                    RaisePropertyChanged("SchedSEPMFrequency");
                    return;
                }

                SetValue("SchedSEPMFrequency", value);
            }
        }

        [Realms.PreserveAttribute]
        [DoNotNotify]
        [Realms.WovenPropertyAttribute]
        public string AllowLocalScheduleChange
        {
            get
            {
                // The permission is a string whose meaning, such as "1" or "true", is decided by
                // the code that consumes it.
                return IsManaged ? (string)GetValue("AllowLocalScheduleChange") : allowLocalScheduleChange;
            }

            set
            {
                if (!IsManaged)
                {
                    allowLocalScheduleChange = value;
                    RaisePropertyChanged("AllowLocalScheduleChange");
                    return;
                }

                SetValue("AllowLocalScheduleChange", value);
            }
        }

        [Realms.PreserveAttribute]
        [DoNotNotify]
        [Realms.WovenPropertyAttribute]
        public string AllowManualLiveUpdate
        {
            get
            {
                // This getter uses the same IsManaged switch as the other permission properties.
                return IsManaged ? (string)GetValue("AllowManualLiveUpdate") : allowManualLiveUpdate;
            }

            set
            {
                if (!IsManaged)
                {
                    allowManualLiveUpdate = value;
                    RaisePropertyChanged("AllowManualLiveUpdate");
                    return;
                }

                SetValue("AllowManualLiveUpdate", value);
            }
        }

        [Realms.PreserveAttribute]
        [DoNotNotify]
        [Realms.WovenPropertyAttribute]
        public string AllowPatchByLiveUpdate
        {
            get
            {
                // This is the last property copied by CopyToRealm. A property added after it needs
                // its own block there, or its unmanaged value will never reach the realm.
                return IsManaged ? (string)GetValue("AllowPatchByLiveUpdate") : allowPatchByLiveUpdate;
            }

            set
            {
                if (!IsManaged)
                {
                    allowPatchByLiveUpdate = value;
                    RaisePropertyChanged("AllowPatchByLiveUpdate");
                    return;
                }

                SetValue("AllowPatchByLiveUpdate", value);
            }
        }

        /// <summary>
        /// The parameterless constructor leaves every string null and Shared at 0. CreateInstance
        /// depends on it, and so does any code that builds an unmanaged object before adding it to
        /// a realm.
        /// </summary>
        [Realms.PreserveAttribute]
        public SepmLuPolicy()
        {
        }

        /// <summary>
        /// The nested helper is the object named in the class's woven attribute. It copies values
        /// into the realm, reports the primary key and creates instances for this type.
        /// </summary>
        private class RealmHelper : IRealmObjectHelper
        {
            [Realms.PreserveAttribute]
            public RealmHelper()
            {
            }

            /// <summary>
            /// The copy works only after the instance is already attached to a realm. Each property
            /// assignment below then takes its SetValue branch and writes the old backing-field
            /// value into storage. On an unattached instance the same assignments would only
            /// rewrite each field with itself and raise change events.
            /// </summary>
            [Realms.PreserveAttribute]
            public void CopyToRealm(IRealmObjectBase instance, bool update, bool skipDefaults)
            {
                // The cast throws InvalidCastException if a different object type is passed in, so
                // callers must route only SepmLuPolicy instances here.
                var typedInstance = (SepmLuPolicy)instance;
                // When skipDefaults is false, every property is written. When it is true, a field
                // holding its default is skipped and the realm keeps its existing value. For
                // example, with skipDefaults true and id null, "Id" is left untouched.
                if (!skipDefaults || typedInstance.id != null)
                {
                    // The right side reads the private field directly rather than the property.
                    // The property would now read from the realm and so would just write the
                    // stored value back.
                    typedInstance.Id = typedInstance.id;
                }

                if (!skipDefaults || typedInstance.name != null)
                {
                    typedInstance.Name = typedInstance.name;
                }

                if (!skipDefaults || typedInstance.owner != null)
                {
                    typedInstance.Owner = typedInstance.owner;
                }

                // For the int field the default is 0 rather than null. With skipDefaults true and
                // shared equal to 0, Shared is not written. With shared equal to 3, the realm
                // receives 3.
                if (!skipDefaults || typedInstance.shared != default(int))
                {
                    typedInstance.Shared = typedInstance.shared;
                }

                // The remaining blocks repeat the null test for each string field in declaration
                // order. The order has no effect, because each block writes a distinct key.
                if (!skipDefaults || typedInstance.enable != null)
                {
                    typedInstance.Enable = typedInstance.enable;
                }

                if (!skipDefaults || typedInstance.liveUpdateServerType != null)
                {
                    typedInstance.LiveUpdateServerType = typedInstance.liveUpdateServerType;
                }

                if (!skipDefaults || typedInstance.masterClientBypassTime != null)
                {
                    typedInstance.MasterClientBypassTime = typedInstance.masterClientBypassTime;
                }

                if (!skipDefaults || typedInstance.masterClientDeleteUnusedContentsTime != null)
                {
                    typedInstance.MasterClientDeleteUnusedContentsTime = typedInstance.masterClientDeleteUnusedContentsTime;
                }

                if (!skipDefaults || typedInstance.masterClientMaxDiskCache != null)
                {
                    typedInstance.MasterClientMaxDiskCache = typedInstance.masterClientMaxDiskCache;
                }

                if (!skipDefaults || typedInstance.masterClientThreadCount != null)
                {
                    typedInstance.MasterClientThreadCount = typedInstance.masterClientThreadCount;
                }

                if (!skipDefaults || typedInstance.masterClientThrottling != null)
                {
                    typedInstance.MasterClientThrottling = typedInstance.masterClientThrottling;
                }

                if (!skipDefaults || typedInstance.useLiveUpdateServer != null)
                {
                    typedInstance.UseLiveUpdateServer = typedInstance.useLiveUpdateServer;
                }

                if (!skipDefaults || typedInstance.useManagementServer != null)
                {
                    typedInstance.UseManagementServer = typedInstance.useManagementServer;
                }

                if (!skipDefaults || typedInstance.useMasterClient != null)
                {
                    typedInstance.UseMasterClient = typedInstance.useMasterClient;
                }

                if (!skipDefaults || typedInstance.allowRetry != null)
                {
                    typedInstance.AllowRetry = typedInstance.allowRetry;
                }

                if (!skipDefaults || typedInstance.dayOfWeek != null)
                {
                    // An empty string is not null, so with skipDefaults true a dayOfWeek of "" is
                    // still copied and overwrites any stored value.
                    typedInstance.DayOfWeek = typedInstance.dayOfWeek;
                }

                if (!skipDefaults || typedInstance.scheduleEnable != null)
                {
                    typedInstance.ScheduleEnable = typedInstance.scheduleEnable;
                }

                if (!skipDefaults || typedInstance.scheduleFrequency != null)
                {
                    typedInstance.ScheduleFrequency = typedInstance.scheduleFrequency;
                }

                if (!skipDefaults || typedInstance.frequencyInterval != null)
                {
                    typedInstance.FrequencyInterval = typedInstance.frequencyInterval;
                }

                if (!skipDefaults || typedInstance.idleDetection != null)
                {
                    typedInstance.IdleDetection = typedInstance.idleDetection;
                }

                if (!skipDefaults || typedInstance.retryWindow != null)
                {
                    typedInstance.RetryWindow = typedInstance.retryWindow;
                }

                if (!skipDefaults || typedInstance.startTime != null)
                {
                    typedInstance.StartTime = typedInstance.startTime;
                }

                if (!skipDefaults || typedInstance.schedRandomEnabled != null)
                {
                    typedInstance.SchedRandomEnabled = typedInstance.schedRandomEnabled;
                }

                if (!skipDefaults || typedInstance.randomizeTime != null)
                {
                    typedInstance.RandomizeTime = typedInstance.randomizeTime;
                }

                if (!skipDefaults || typedInstance.avDefinitionAge != null)
                {
                    typedInstance.AvDefinitionAge = typedInstance.avDefinitionAge;
                }

                if (!skipDefaults || typedInstance.schedAvDefsOlderEnabled != null)
                {
                    typedInstance.SchedAvDefsOlderEnabled = typedInstance.schedAvDefsOlderEnabled;
                }

                if (!skipDefaults || typedInstance.schedAvDefsFrequency != null)
                {
                    typedInstance.SchedAvDefsFrequency = typedInstance.schedAvDefsFrequency;
                }

                if (!skipDefaults || typedInstance.disconnectDuration != null)
                {
                    typedInstance.DisconnectDuration = typedInstance.disconnectDuration;
                }

                if (!skipDefaults || typedInstance.schedSEPMFailoverEnabled != null)
                {
                    typedInstance.SchedSEPMFailoverEnabled = typedInstance.schedSEPMFailoverEnabled;
                }

                if (!skipDefaults || typedInstance.schedSEPMFrequency != null)
                {
                    typedInstance.SchedSEPMFrequency = typedInstance.schedSEPMFrequency;
                }

                if (!skipDefaults || typedInstance.allowLocalScheduleChange != null)
                {
                    typedInstance.AllowLocalScheduleChange = typedInstance.allowLocalScheduleChange;
                }

                if (!skipDefaults || typedInstance.allowManualLiveUpdate != null)
                {
                    typedInstance.AllowManualLiveUpdate = typedInstance.allowManualLiveUpdate;
                }

                // Every backing field declared above has a matching block in this method. A new
                // field needs a block here too, or its unmanaged value is lost when the object is
                // added.
                if (!skipDefaults || typedInstance.allowPatchByLiveUpdate != null)
                {
                    typedInstance.AllowPatchByLiveUpdate = typedInstance.allowPatchByLiveUpdate;
                }
            }

            /// <summary>
            /// The helper reports no primary key value for any instance and returns false, so the
            /// Id property plays no primary-key role through this helper.
            /// </summary>
            [Realms.PreserveAttribute]
            public bool TryGetPrimaryKeyValue(IRealmObjectBase instance, out RealmValue value)
            {
                value = RealmValue.Null;
                return false;
            }

            /// <summary>
            /// The helper returns a new, unmanaged instance built by the parameterless constructor,
            /// with all fields at their defaults.
            /// </summary>
            public IRealmObjectBase CreateInstance()
            {
                return new SepmLuPolicy();
            }

            public ManagedAccessor CreateAccessor()
            {
                return null;
            }
        }
    }
}
