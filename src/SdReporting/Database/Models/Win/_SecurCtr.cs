/*
 * Pairs a plain cache class with the Realm model it fills. WinSecurityCenterCache holds a security
 * center entry's fields as ordinary properties, and Create copies all eleven into a fresh
 * WinSecurityCenter, which stays unmanaged until the caller adds it to a realm. Both classes
 * declare the same properties with the same types, so each value is copied as is.
 */
using System;
using Realms;
using PropertyChanged;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Serializers;

namespace Diag.Database.Models.Win
{
    /// <summary>
    /// As a plain class, the cache can be filled with no open realm or write transaction.
    /// </summary>
    public sealed class WinSecurityCenterCache : IRealmObjectCache
    {
        public string Name { get; set; }

        public string Type { get; set; }

        public string Guid { get; set; }

        public string ReportingExe { get; set; }

        public int State { get; set; }

        /// <summary>
        /// State and StateAsHex are copied separately, and nothing here keeps the hex text in step
        /// with the int; the same holds for EnabledState and IsEnabled.
        /// </summary>
        public string StateAsHex { get; set; }

        public string EnabledState { get; set; }

        public bool IsEnabled { get; set; }

        public string CurrentState { get; set; }

        public bool IsCurrent { get; set; }

        public DateTimeOffset Timestamp { get; set; }

        /// <summary>
        /// Each call builds a new object, and the model has no primary key, so adding the results
        /// of two calls stores two entries. A property added to both classes must also be copied
        /// here, or it is stored as its default.
        /// </summary>
        public Realms.RealmObject Create()
        {
            return new WinSecurityCenter()
            {
                Name = Name,
                Type = Type,
                Guid = Guid,
                ReportingExe = ReportingExe,
                State = State,
                StateAsHex = StateAsHex,
                EnabledState = EnabledState,
                IsEnabled = IsEnabled,
                CurrentState = CurrentState,
                IsCurrent = IsCurrent,
                Timestamp = Timestamp
            };            
        }
    }

    /// <summary>
    /// No property here is indexed, so a query on any field scans every stored entry.
    /// </summary>
    [Realms.Preserve(AllMembers = true, Conditional = false)]
    public sealed class WinSecurityCenter : Realms.RealmObject
    {
        [DoNotNotify]
        [Realms.Preserve]         
        public string Name { get; set; }

        [DoNotNotify]
        [Realms.Preserve]
        public string Type { get; set; }

        [DoNotNotify]
        [Realms.Preserve]
        public string Guid { get; set; }

        [DoNotNotify]
        [Realms.Preserve]
        public string ReportingExe { get; set; }

        [DoNotNotify]
        [Realms.Preserve]
        public int State { get; set; }

        [DoNotNotify]
        [Realms.Preserve]
        public string StateAsHex { get; set; }

        [DoNotNotify]
        [Realms.Preserve]
        public string EnabledState { get; set; }

        [DoNotNotify]
        [Realms.Preserve]
        public bool IsEnabled { get; set; }

        [DoNotNotify]
        [Realms.Preserve]
        public string CurrentState { get; set; }

        [DoNotNotify]
        [Realms.Preserve]
        public bool IsCurrent { get; set; }

        [DoNotNotify]
        [Realms.Preserve]
        public DateTimeOffset Timestamp { get; set; }

        #region Constructors
        /// <summary>
        /// Realm uses this parameterless constructor to build instances when it reads stored
        /// entries.
        /// </summary>
        [Realms.Preserve]
        public WinSecurityCenter()
        { }
        #endregion
    }
}
