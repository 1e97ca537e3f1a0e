/*
 * Holds one hardware device record as a Realm object with 36 stored values: 29 strings, six ints
 * and one bool. Each property reads and writes its private backing field while the object is
 * unmanaged, and switches to the realm's GetValue and SetValue once it is managed. PropertyChanged
 * is raised explicitly only on the unmanaged path. The nested helper lets the Realm runtime create
 * instances and push the backing field values into the realm through those same setters when an
 * object is added. Clone copies every value into a fresh unmanaged instance, so the copy is
 * detached from any realm.
 */
using System;
using PropertyChanged;
using Realms;
using Realms.Weaving;

namespace Diag.Database.Models.Win
{
    /// <summary>
    /// Preserve keeps the members from being stripped by a linker, and Woven ties this class to the
    /// nested RealmHelper that the Realm runtime calls to create and copy instances.
    /// </summary>
    [Preserve(true, false)]
    [Woven(typeof(RealmHelper))]
    public sealed class WinHwDevice : RealmObject
    {
        /// <summary>
        /// Backing fields hold values only while the object is unmanaged; once it is managed,
        /// getters ignore them and read the realm, so changing a field directly after adding does
        /// not change stored data. CopyToRealm reads these fields directly, which is how values set
        /// before adding reach the realm.
        /// </summary>
        private string winHwClassGuid;
        private string deviceAddress;
        private string busNumber;
        private string busTypeGuid;
        private string capabilties;
        private string characteristics;
        private string setupClass;
        private string compatibleIds;
        private string configFlags;
        private string description;
        private string type;
        /// <summary>
        /// The int fields and the bool start at 0 and false, which are exactly the values
        /// CopyToRealm treats as defaults when skipDefaults is true.
        /// </summary>
        private int typeI;
        private string driver;
        private string enumName;
        private bool isExclusive;
        private string friendlyName;
        private string hardwareIds;
        private string installState;
        private string legacyBusType;
        private int legacyBusTypeI;
        private string locationInfo;
        private string locationPath;
        private string lowerFilters;
        private string manufacturer;
        private string physicalName;
        private string removalPolicy;
        private int removalPolicyI;
        private string defaultRemovalPolicy;
        private int defaultRemovalPolicyI;
        private string removalPolicyOverRide;
        private int removalPolicyOverRideI;
        private string security;
        private string serviceName;
        private int uiNumber;
        private string upperFilters;
        private string deviceId;

        /// <summary>
        /// Indexed asks Realm to index this column, which speeds equality queries on it; it is the
        /// only indexed property in this class. DoNotNotify stops the PropertyChanged weaver from
        /// injecting its own notification code, because the setter already raises the event itself.
        /// </summary>
        [DoNotNotify]
        [Indexed]
        [Preserve]
        [WovenProperty]
        public string WinHwClassGuid
        {
            // The string key must stay identical to the property name, or GetValue and SetValue
            // would address a different or missing property.
            get => IsManaged ? (string)GetValue("WinHwClassGuid") : winHwClassGuid;
            set
            {
                // On the unmanaged path the setter stores the value and notifies on every
                // assignment, even when the value is unchanged. The early return ensures SetValue
                // is never reached for an unmanaged object.
                if (!IsManaged) { winHwClassGuid = value; RaisePropertyChanged("WinHwClassGuid"); return; }
                // A managed write goes straight into the realm, which Realm permits only inside a
                // write transaction.
                SetValue("WinHwClassGuid", value);
            }
        }
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string DeviceAddress
        {
            get => IsManaged ? (string)GetValue("DeviceAddress") : deviceAddress;
            set
            {
                if (!IsManaged) { deviceAddress = value; RaisePropertyChanged("DeviceAddress"); return; }
                SetValue("DeviceAddress", value);
            }
        }
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string BusNumber
        {
            get => IsManaged ? (string)GetValue("BusNumber") : busNumber;
            set
            {
                if (!IsManaged) { busNumber = value; RaisePropertyChanged("BusNumber"); return; }
                SetValue("BusNumber", value);
            }
        }
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string BusTypeGuid
        {
            get => IsManaged ? (string)GetValue("BusTypeGuid") : busTypeGuid;
            set
            {
                if (!IsManaged) { busTypeGuid = value; RaisePropertyChanged("BusTypeGuid"); return; }
                SetValue("BusTypeGuid", value);
            }
        }
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string Capabilties
        {
            // The spelling Capabilties is shared by the property, its field and both keys.
            // Correcting only the property name would leave the keys pointing at a name that no
            // longer exists.
            get => IsManaged ? (string)GetValue("Capabilties") : capabilties;
            set
            {
                if (!IsManaged) { capabilties = value; RaisePropertyChanged("Capabilties"); return; }
                SetValue("Capabilties", value);
            }
        }
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string Characteristics
        {
            get => IsManaged ? (string)GetValue("Characteristics") : characteristics;
            set
            {
                if (!IsManaged) { characteristics = value; RaisePropertyChanged("Characteristics"); return; }
                SetValue("Characteristics", value);
            }
        }
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string SetupClass
        {
            get => IsManaged ? (string)GetValue("SetupClass") : setupClass;
            set
            {
                if (!IsManaged) { setupClass = value; RaisePropertyChanged("SetupClass"); return; }
                SetValue("SetupClass", value);
            }
        }
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string CompatibleIds
        {
            get => IsManaged ? (string)GetValue("CompatibleIds") : compatibleIds;
            set
            {
                if (!IsManaged) { compatibleIds = value; RaisePropertyChanged("CompatibleIds"); return; }
                SetValue("CompatibleIds", value);
            }
        }
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string ConfigFlags
        {
            get => IsManaged ? (string)GetValue("ConfigFlags") : configFlags;
            set
            {
                if (!IsManaged) { configFlags = value; RaisePropertyChanged("ConfigFlags"); return; }
                SetValue("ConfigFlags", value);
            }
        }
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string Description
        {
            get => IsManaged ? (string)GetValue("Description") : description;
            set
            {
                if (!IsManaged) { description = value; RaisePropertyChanged("Description"); return; }
                SetValue("Description", value);
            }
        }
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string Type
        {
            // Inside this class the name Type resolves to this string property, not to
            // System.Type, so Type = Type in Clone copies the stored string.
            get => IsManaged ? (string)GetValue("Type") : type;
            set
            {
                if (!IsManaged) { type = value; RaisePropertyChanged("Type"); return; }
                SetValue("Type", value);
            }
        }
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public int TypeI
        {
            // The stored value is cast to int; an unmanaged read returns the field, which is 0
            // until something assigns it.
            get => IsManaged ? (int)GetValue("TypeI") : typeI;
            set
            {
                if (!IsManaged) { typeI = value; RaisePropertyChanged("TypeI"); return; }
                SetValue("TypeI", value);
            }
        }
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string Driver
        {
            get => IsManaged ? (string)GetValue("Driver") : driver;
            set
            {
                if (!IsManaged) { driver = value; RaisePropertyChanged("Driver"); return; }
                SetValue("Driver", value);
            }
        }
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string EnumName
        {
            get => IsManaged ? (string)GetValue("EnumName") : enumName;
            set
            {
                if (!IsManaged) { enumName = value; RaisePropertyChanged("EnumName"); return; }
                SetValue("EnumName", value);
            }
        }
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public bool IsExclusive
        {
            // On an unmanaged object, an unset value and an explicit false both read back as
            // false, so the two cannot be told apart here.
            get => IsManaged ? (bool)GetValue("IsExclusive") : isExclusive;
            set
            {
                if (!IsManaged) { isExclusive = value; RaisePropertyChanged("IsExclusive"); return; }
                SetValue("IsExclusive", value);
            }
        }
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string FriendlyName
        {
            get => IsManaged ? (string)GetValue("FriendlyName") : friendlyName;
            set
            {
                if (!IsManaged) { friendlyName = value; RaisePropertyChanged("FriendlyName"); return; }
                SetValue("FriendlyName", value);
            }
        }
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string HardwareIds
        {
            get => IsManaged ? (string)GetValue("HardwareIds") : hardwareIds;
            set
            {
                if (!IsManaged) { hardwareIds = value; RaisePropertyChanged("HardwareIds"); return; }
                SetValue("HardwareIds", value);
            }
        }
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string InstallState
        {
            get => IsManaged ? (string)GetValue("InstallState") : installState;
            set
            {
                if (!IsManaged) { installState = value; RaisePropertyChanged("InstallState"); return; }
                SetValue("InstallState", value);
            }
        }
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string LegacyBusType
        {
            get => IsManaged ? (string)GetValue("LegacyBusType") : legacyBusType;
            set
            {
                if (!IsManaged) { legacyBusType = value; RaisePropertyChanged("LegacyBusType"); return; }
                SetValue("LegacyBusType", value);
            }
        }
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public int LegacyBusTypeI
        {
            get => IsManaged ? (int)GetValue("LegacyBusTypeI") : legacyBusTypeI;
            set
            {
                if (!IsManaged) { legacyBusTypeI = value; RaisePropertyChanged("LegacyBusTypeI"); return; }
                SetValue("LegacyBusTypeI", value);
            }
        }
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string LocationInfo
        {
            get => IsManaged ? (string)GetValue("LocationInfo") : locationInfo;
            set
            {
                if (!IsManaged) { locationInfo = value; RaisePropertyChanged("LocationInfo"); return; }
                SetValue("LocationInfo", value);
            }
        }
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string LocationPath
        {
            get => IsManaged ? (string)GetValue("LocationPath") : locationPath;
            set
            {
                if (!IsManaged) { locationPath = value; RaisePropertyChanged("LocationPath"); return; }
                SetValue("LocationPath", value);
            }
        }
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string LowerFilters
        {
            get => IsManaged ? (string)GetValue("LowerFilters") : lowerFilters;
            set
            {
                if (!IsManaged) { lowerFilters = value; RaisePropertyChanged("LowerFilters"); return; }
                SetValue("LowerFilters", value);
            }
        }
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string Manufacturer
        {
            get => IsManaged ? (string)GetValue("Manufacturer") : manufacturer;
            set
            {
                if (!IsManaged) { manufacturer = value; RaisePropertyChanged("Manufacturer"); return; }
                SetValue("Manufacturer", value);
            }
        }
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string PhysicalName
        {
            get => IsManaged ? (string)GetValue("PhysicalName") : physicalName;
            set
            {
                if (!IsManaged) { physicalName = value; RaisePropertyChanged("PhysicalName"); return; }
                SetValue("PhysicalName", value);
            }
        }
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string RemovalPolicy
        {
            get => IsManaged ? (string)GetValue("RemovalPolicy") : removalPolicy;
            set
            {
                if (!IsManaged) { removalPolicy = value; RaisePropertyChanged("RemovalPolicy"); return; }
                SetValue("RemovalPolicy", value);
            }
        }
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public int RemovalPolicyI
        {
            get => IsManaged ? (int)GetValue("RemovalPolicyI") : removalPolicyI;
            set
            {
                if (!IsManaged) { removalPolicyI = value; RaisePropertyChanged("RemovalPolicyI"); return; }
                SetValue("RemovalPolicyI", value);
            }
        }
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string DefaultRemovalPolicy
        {
            get => IsManaged ? (string)GetValue("DefaultRemovalPolicy") : defaultRemovalPolicy;
            set
            {
                if (!IsManaged) { defaultRemovalPolicy = value; RaisePropertyChanged("DefaultRemovalPolicy"); return; }
                SetValue("DefaultRemovalPolicy", value);
            }
        }
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public int DefaultRemovalPolicyI
        {
            get => IsManaged ? (int)GetValue("DefaultRemovalPolicyI") : defaultRemovalPolicyI;
            set
            {
                if (!IsManaged) { defaultRemovalPolicyI = value; RaisePropertyChanged("DefaultRemovalPolicyI"); return; }
                SetValue("DefaultRemovalPolicyI", value);
            }
        }
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string RemovalPolicyOverRide
        {
            get => IsManaged ? (string)GetValue("RemovalPolicyOverRide") : removalPolicyOverRide;
            set
            {
                if (!IsManaged) { removalPolicyOverRide = value; RaisePropertyChanged("RemovalPolicyOverRide"); return; }
                SetValue("RemovalPolicyOverRide", value);
            }
        }
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public int RemovalPolicyOverRideI
        {
            get => IsManaged ? (int)GetValue("RemovalPolicyOverRideI") : removalPolicyOverRideI;
            set
            {
                if (!IsManaged) { removalPolicyOverRideI = value; RaisePropertyChanged("RemovalPolicyOverRideI"); return; }
                SetValue("RemovalPolicyOverRideI", value);
            }
        }
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string Security
        {
            get => IsManaged ? (string)GetValue("Security") : security;
            set
            {
                if (!IsManaged) { security = value; RaisePropertyChanged("Security"); return; }
                SetValue("Security", value);
            }
        }
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string ServiceName
        {
            get => IsManaged ? (string)GetValue("ServiceName") : serviceName;
            set
            {
                if (!IsManaged) { serviceName = value; RaisePropertyChanged("ServiceName"); return; }
                SetValue("ServiceName", value);
            }
        }
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public int UiNumber
        {
            // Unlike the other int properties, UiNumber has no string partner. It follows the same
            // managed and unmanaged branching, and CopyToRealm treats 0 as its default.
            get => IsManaged ? (int)GetValue("UiNumber") : uiNumber;
            set
            {
                if (!IsManaged) { uiNumber = value; RaisePropertyChanged("UiNumber"); return; }
                SetValue("UiNumber", value);
            }
        }
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string UpperFilters
        {
            get => IsManaged ? (string)GetValue("UpperFilters") : upperFilters;
            set
            {
                if (!IsManaged) { upperFilters = value; RaisePropertyChanged("UpperFilters"); return; }
                SetValue("UpperFilters", value);
            }
        }
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string DeviceId
        {
            // No property in this class is marked as a primary key and DeviceId is not indexed, so
            // the schema does not reject duplicate DeviceId values.
            get => IsManaged ? (string)GetValue("DeviceId") : deviceId;
            set
            {
                if (!IsManaged) { deviceId = value; RaisePropertyChanged("DeviceId"); return; }
                SetValue("DeviceId", value);
            }
        }
        /// <summary>
        /// Builds a new unmanaged instance by reading each public property, so a managed source is
        /// read through GetValue and an unmanaged one through its fields. The copy shares string
        /// references, which is harmless because strings are immutable. Each initializer assignment
        /// lands in a backing field of the new object and raises PropertyChanged before anything
        /// can have subscribed.
        /// </summary>
        public WinHwDevice Clone()
        {
            // Any stored property left out of this initializer is silently lost in clones, which
            // hold null, 0 or false for it instead.
            return new WinHwDevice
            {
                WinHwClassGuid = WinHwClassGuid,
                DeviceAddress = DeviceAddress,
                BusNumber = BusNumber,
                BusTypeGuid = BusTypeGuid,
                Capabilties = Capabilties,
                Characteristics = Characteristics,
                SetupClass = SetupClass,
                CompatibleIds = CompatibleIds,
                ConfigFlags = ConfigFlags,
                Description = Description,
                Type = Type,
                TypeI = TypeI,
                Driver = Driver,
                EnumName = EnumName,
                IsExclusive = IsExclusive,
                FriendlyName = FriendlyName,
                HardwareIds = HardwareIds,
                InstallState = InstallState,
                LegacyBusType = LegacyBusType,
                LegacyBusTypeI = LegacyBusTypeI,
                LocationInfo = LocationInfo,
                LocationPath = LocationPath,
                LowerFilters = LowerFilters,
                Manufacturer = Manufacturer,
                PhysicalName = PhysicalName,
                RemovalPolicy = RemovalPolicy,
                RemovalPolicyI = RemovalPolicyI,
                DefaultRemovalPolicy = DefaultRemovalPolicy,
                DefaultRemovalPolicyI = DefaultRemovalPolicyI,
                RemovalPolicyOverRide = RemovalPolicyOverRide,
                RemovalPolicyOverRideI = RemovalPolicyOverRideI,
                Security = Security,
                ServiceName = ServiceName,
                UiNumber = UiNumber,
                UpperFilters = UpperFilters,
                DeviceId = DeviceId,
            };
        }

        /// <summary>
        /// This public parameterless constructor is what CreateInstance and the object initializer
        /// in Clone depend on.
        /// </summary>
        [Preserve]
        public WinHwDevice()
        {
        }

        /// <summary>
        /// Per-type helper the Realm runtime uses for instance creation, copying on add, and
        /// primary-key lookup.
        /// </summary>
        private class RealmHelper : IRealmObjectHelper
        {
            [Preserve]
            public RealmHelper()
            {
            }

            /// <summary>
            /// Each instance created here starts unmanaged, with every field at its default.
            /// </summary>
            public IRealmObjectBase CreateInstance() => new WinHwDevice();

            public ManagedAccessor CreateAccessor() => null;

            /// <summary>
            /// The assignments reach stored data only if the object is already managed here;
            /// otherwise each setter just writes the field back onto itself and raises
            /// PropertyChanged. With skipDefaults false, every field is written, including nulls,
            /// zeros and false. With skipDefaults true, only non-default values are written and the
            /// realm keeps whatever it holds for the rest.
            /// </summary>
            [Preserve]
            public void CopyToRealm(IRealmObjectBase instance, bool update, bool skipDefaults)
            {
                // The cast expects a WinHwDevice; any other instance type throws
                // InvalidCastException here.
                var device = (WinHwDevice)instance;
                // Example: with skipDefaults true, a null winHwClassGuid is skipped while a
                // non-null string is written; with skipDefaults false, the null is written as
                // well.
                if (!skipDefaults || device.winHwClassGuid != null) device.WinHwClassGuid = device.winHwClassGuid;
                if (!skipDefaults || device.deviceAddress != null) device.DeviceAddress = device.deviceAddress;
                if (!skipDefaults || device.busNumber != null) device.BusNumber = device.busNumber;
                if (!skipDefaults || device.busTypeGuid != null) device.BusTypeGuid = device.busTypeGuid;
                if (!skipDefaults || device.capabilties != null) device.Capabilties = device.capabilties;
                if (!skipDefaults || device.characteristics != null) device.Characteristics = device.characteristics;
                if (!skipDefaults || device.setupClass != null) device.SetupClass = device.setupClass;
                if (!skipDefaults || device.compatibleIds != null) device.CompatibleIds = device.compatibleIds;
                if (!skipDefaults || device.configFlags != null) device.ConfigFlags = device.configFlags;
                if (!skipDefaults || device.description != null) device.Description = device.description;
                if (!skipDefaults || device.type != null) device.Type = device.type;
                // Example: with skipDefaults true, a typeI of 0 is not written, so a stored TypeI
                // of 5 keeps its value, whereas a typeI of 3 is written in either mode.
                if (!skipDefaults || device.typeI != 0) device.TypeI = device.typeI;
                if (!skipDefaults || device.driver != null) device.Driver = device.driver;
                if (!skipDefaults || device.enumName != null) device.EnumName = device.enumName;
                // For the bool, only true counts as non-default, so with skipDefaults true a false
                // can never overwrite a stored true.
                if (!skipDefaults || device.isExclusive) device.IsExclusive = device.isExclusive;
                if (!skipDefaults || device.friendlyName != null) device.FriendlyName = device.friendlyName;
                if (!skipDefaults || device.hardwareIds != null) device.HardwareIds = device.hardwareIds;
                if (!skipDefaults || device.installState != null) device.InstallState = device.installState;
                if (!skipDefaults || device.legacyBusType != null) device.LegacyBusType = device.legacyBusType;
                if (!skipDefaults || device.legacyBusTypeI != 0) device.LegacyBusTypeI = device.legacyBusTypeI;
                if (!skipDefaults || device.locationInfo != null) device.LocationInfo = device.locationInfo;
                if (!skipDefaults || device.locationPath != null) device.LocationPath = device.locationPath;
                if (!skipDefaults || device.lowerFilters != null) device.LowerFilters = device.lowerFilters;
                if (!skipDefaults || device.manufacturer != null) device.Manufacturer = device.manufacturer;
                if (!skipDefaults || device.physicalName != null) device.PhysicalName = device.physicalName;
                if (!skipDefaults || device.removalPolicy != null) device.RemovalPolicy = device.removalPolicy;
                if (!skipDefaults || device.removalPolicyI != 0) device.RemovalPolicyI = device.removalPolicyI;
                if (!skipDefaults || device.defaultRemovalPolicy != null) device.DefaultRemovalPolicy = device.defaultRemovalPolicy;
                if (!skipDefaults || device.defaultRemovalPolicyI != 0) device.DefaultRemovalPolicyI = device.defaultRemovalPolicyI;
                if (!skipDefaults || device.removalPolicyOverRide != null) device.RemovalPolicyOverRide = device.removalPolicyOverRide;
                if (!skipDefaults || device.removalPolicyOverRideI != 0) device.RemovalPolicyOverRideI = device.removalPolicyOverRideI;
                if (!skipDefaults || device.security != null) device.Security = device.security;
                if (!skipDefaults || device.serviceName != null) device.ServiceName = device.serviceName;
                if (!skipDefaults || device.uiNumber != 0) device.UiNumber = device.uiNumber;
                if (!skipDefaults || device.upperFilters != null) device.UpperFilters = device.upperFilters;
                // Every new stored property needs a matching line here; without one, a value set
                // before adding would stay in the field and never reach the realm.
                if (!skipDefaults || device.deviceId != null) device.DeviceId = device.deviceId;
            }

            /// <summary>
            /// The class declares no primary key, so this always reports none: value is set to Null
            /// and the result is false, whatever instance is passed.
            /// </summary>
            [Preserve]
            public bool TryGetPrimaryKeyValue(IRealmObjectBase instance, out RealmValue value)
            {
                value = RealmValue.Null;
                return false;
            }
        }
    }
}
