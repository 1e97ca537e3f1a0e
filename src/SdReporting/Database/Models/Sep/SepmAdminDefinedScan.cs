/*
 * Defines a Realm-stored admin-defined scan record and a generic reflection-based builder that
 * fills any RealmObject type from a name-to-value dictionary. The builder keeps the raw values,
 * finds the public instance properties of T once per closed type, and on Create matches each
 * dictionary key to a property name. It then converts the value to that property's type and
 * assigns it. Keys that match no property, null values, read-only properties and failed
 * conversions are skipped, so those properties keep their defaults.
 */
using System;
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.Sep
{
    /// <summary>
    /// Keeps every member from being stripped by the linker so Realm can still reach the properties
    /// at runtime.
    /// </summary>
    [Realms.Preserve(AllMembers = true)]
    public sealed class SepmAdminDefinedScan : RealmObject
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Owner { get; set; }

        /// <summary>
        /// From here on, properties are excluded from the generated change notifications, while Id,
        /// Name and Owner still raise them.
        /// </summary>
        [DoNotNotify]
        public string DomainId { get; set; }

        [DoNotNotify]
        public int DomainEnable { get; set; }

        [DoNotNotify]
        public string DisplayName { get; set; }

        [DoNotNotify]
        public string SscanDisplayNotification { get; set; }

        [DoNotNotify]
        public string SscanLockDisplayNotification { get; set; }

        [DoNotNotify]
        public string SscanScanType { get; set; }

        [DoNotNotify]
        public string SscanCheckCommonInfectionLocations { get; set; }

        [DoNotNotify]
        public string SscanCheckMemory { get; set; }

        [DoNotNotify]
        public string SscanCheckWellKnownProblemLocations { get; set; }


        [DoNotNotify]
        public string SscanScanDirectories { get; set; }


        [DoNotNotify]
        public string SscanScanAllTypes { get; set; }

        [DoNotNotify]
        public string SscanExpandLevels { get; set; }

        [DoNotNotify]
        public string SscanScanInsideCompressedFiles { get; set; }

        [DoNotNotify]
        public string SscanLockScanInsideCompressedFiles { get; set; }

        [DoNotNotify]
        public string SscanAccessDays { get; set; }

        [DoNotNotify]
        public string SscanAccessType { get; set; }

        [DoNotNotify]
        public string SscanOpenFileUsingBackupSemantics { get; set; }

        [DoNotNotify]
        public string SscanStorageMigrationOption { get; set; }

        [DoNotNotify]
        public string SscanScanTuning { get; set; }

        /// <summary>
        /// The builder matches keys with ordinal, case-sensitive comparison, so a source key must
        /// read exactly schedStartDayOfMonth, lowercase s included.
        /// </summary>
        [DoNotNotify]
        public string schedStartDayOfMonth { get; set; }

        [DoNotNotify]                        
        public string schedStartDayOfWeek { get; set; }

        [DoNotNotify]
        public string schedStartHour { get; set; }

        [DoNotNotify]
        public string schedStartMinute { get; set; }

        [DoNotNotify]
        public string SchedEnable { get; set; }

        [DoNotNotify]
        public string SscanRetryMissedScan { get; set; }

        [DoNotNotify]
        public string SscanRetryWithinHours { get; set; }

        [DoNotNotify]        
        public string SscanScanTimeWindow { get; set; }

        [DoNotNotify]                        
        public string SscanRandomizeScanStartTime { get; set; }

        [DoNotNotify]
        public string SscanScanUptoSeconds { get; set; }
    }

    public sealed class SepmReflectCache<T> : IRealmObjectCache where T : RealmObject, new()
    {
        /// <summary>
        /// Raw values keyed by property name; the reference is kept as passed and may be null, in
        /// which case Create returns an all-default object.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<string, object> _values;
        /// <summary>
        /// Static, so it is built once per closed type T and shared by all caches of that type.
        /// </summary>
        private static readonly System.Collections.Concurrent.ConcurrentDictionary<string, System.Reflection.PropertyInfo> _props = BuildProps();

        public SepmReflectCache(System.Collections.Generic.Dictionary<string, object> values)
        {
            _values = values;
        }

        public RealmObject Create()
        {
            var obj = new T();
            if (_values != null)
            {
                foreach (var kv in _values)
                {
                    if (kv.Value == null) continue;
                    if (!_props.TryGetValue(kv.Key, out var p) || !p.CanWrite) continue;
                    // Any exception from conversion or assignment is swallowed, so one bad value
                    // leaves only that property at its default.
                    try { p.SetValue(obj, Coerce(kv.Value, p.PropertyType)); } catch { }
                }
            }
            return obj;
        }

        private static System.Collections.Concurrent.ConcurrentDictionary<string, System.Reflection.PropertyInfo> BuildProps()
        {
            var d = new System.Collections.Concurrent.ConcurrentDictionary<string, System.Reflection.PropertyInfo>(System.StringComparer.Ordinal);
            // Indexer assignment means a later property with the same name replaces an earlier
            // one.
            foreach (var p in typeof(T).GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
                d[p.Name] = p;
            return d;
        }

        private static object Coerce(object value, System.Type target)
        {
            // Any value becomes text through ToString, so an int 5 is stored as "5".
            if (target == typeof(string)) return value.ToString();
            // Unwraps nullable targets, so an int? property is parsed as int.
            var u = System.Nullable.GetUnderlyingType(target) ?? target;
            if (value is string s)
            {
                // An unparseable string gives 0 rather than null, even for an int? property, so
                // "abc" becomes 0 and "42" becomes 42.
                if (u == typeof(int)) { return int.TryParse(s, out var i) ? i : 0; }
                if (u == typeof(long)) { return long.TryParse(s, out var l) ? l : 0; }
                if (u == typeof(double)) { return double.TryParse(s, out var d) ? d : 0; }
                // Only "1" or "true" in any letter case give true, so "0", "yes" and "" all give
                // false.
                if (u == typeof(bool)) { return s == "1" || string.Equals(s, "true", System.StringComparison.OrdinalIgnoreCase); }
            }
            // Non-string values, such as a long 7 for an int property, go through ChangeType, and
            // any exception it throws is caught in Create.
            return System.Convert.ChangeType(value, u);
        }
    }
}
