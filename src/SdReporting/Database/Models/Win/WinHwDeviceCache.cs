/*
 * Holds one hardware device's properties in plain settable form and turns them into a WinHwDevice
 * realm object on request. Callers fill the properties, then call Create, which copies every value
 * into a fresh object and only reads from this cache, so the cache can produce more objects
 * afterwards. No value is checked, converted or defaulted on the way, so nulls, empty strings and
 * zeros pass through exactly as set.
 */
using Realms;
using System;
using System.ComponentModel;
using MongoDB.Bson;
using System.Text.Json;

namespace Diag.Database.Models.Win
{
    /// <summary>
    /// Sealed and with no constructor of its own, so instances come from the default constructor
    /// and are filled through the public setters before Create is called.
    /// </summary>
    public sealed class WinHwDeviceCache  : IRealmObjectCache
    {

        public string WinHwClassGuid { get; set; }
        public string DeviceAddress { get; set; }
        public string BusNumber { get; set; }
        public string BusTypeGuid { get; set; }
        public string Capabilties { get; set; }
        public string Characteristics { get; set; }
        public string SetupClass { get; set; }
        public string CompatibleIds { get; set; }
        public string ConfigFlags { get; set; }
        public string Description { get; set; }
        public string Type { get; set; }
        public int TypeI { get; set; }
        public string Driver { get; set; }
        public string EnumName { get; set; }
        public bool IsExclusive { get; set; }
        public string FriendlyName { get; set; }
        public string HardwareIds { get; set; }
        public string InstallState { get; set; }
        public string LegacyBusType { get; set; }
        public int LegacyBusTypeI { get; set; }
        public string LocationInfo { get; set; }
        public string LocationPath { get; set; }
        public string LowerFilters { get; set; }
        public string Manufacturer { get; set; }
        public string PhysicalName { get; set; }
        public string RemovalPolicy { get; set; }
        public int RemovalPolicyI { get; set; }
        public string DefaultRemovalPolicy { get; set; }
        public int DefaultRemovalPolicyI { get; set; }
        public string RemovalPolicyOverRide { get; set; }
        public int RemovalPolicyOverRideI { get; set; }
        public string Security { get; set; }
        public string ServiceName { get; set; }
        public int UiNumber { get; set; }
        public string UpperFilters { get; set; }
        public string DeviceId { get; set; }

        /// <summary>
        /// Each call returns a new object, so two calls give two separate records with equal
        /// values. Because the copied values are strings and value types, later changes to this
        /// cache do not reach objects already created.
        /// </summary>
        public RealmObject Create()
        {
            // The initializer maps properties one by one by name. A property added to this class
            // but left out here stays at its default in the created object.
            return new WinHwDevice()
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
                DeviceId = DeviceId
            };
        }

    }
}
