// Stand-in for the Realm package: RealmValue (one stored value of any supported type) and
// QueryArgument (a $N value passed to Filter).
using System;
using System.Globalization;
using MongoDB.Bson;

namespace Realms
{
    public enum RealmValueType
    {
        Null, Int, Bool, String, Data, Date, Float, Double, Decimal128, ObjectId, Object, Guid
    }

    public readonly partial struct RealmValue : IEquatable<RealmValue>
    {
        private readonly object _value;

        public RealmValueType Type { get; }

        public static RealmValue Null => default;

        private RealmValue(RealmValueType type, object value)
        {
            Type = value == null ? RealmValueType.Null : type;
            _value = value;
        }

        /// <summary>The held value as a CLR object (integers as long), or null.</summary>
        internal object Value => _value;

        /// <summary>Wraps a CLR value of any storable type.</summary>
        internal static RealmValue FromObject(object value) => value switch
        {
            null => Null,
            RealmValue rv => rv,
            string s => s,
            bool b => b,
            char c => c,
            byte b => b,
            short s => s,
            int i => i,
            long l => l,
            uint u => u,
            ulong u => u,
            float f => f,
            double d => d,
            decimal d => d,
            DateTimeOffset d => d,
            DateTime d => new DateTimeOffset(d.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(d, DateTimeKind.Utc) : d),
            Guid g => g,
            ObjectId o => o,
            byte[] data => data,
            RealmObjectBase o => o,
            Enum e => Convert.ToInt64(e, CultureInfo.InvariantCulture),
            _ => throw new NotSupportedException("Realm can't store a value of type " + value.GetType().Name),
        };

        /// <summary>Converts the held value to T (numbers between each other, strings parsed).</summary>
        internal T To<T>() => (T)ToType(typeof(T));

        internal object ToType(Type target)
        {
            var t = Nullable.GetUnderlyingType(target) ?? target;
            if (_value == null)
                return target.IsValueType && Nullable.GetUnderlyingType(target) == null ? Activator.CreateInstance(target) : null;
            if (t.IsInstanceOfType(_value))
                return _value;
            if (t == typeof(RealmValue))
                return this;
            if (t.IsEnum)
                return _value is string es ? Enum.Parse(t, es, true) : Enum.ToObject(t, Convert.ToInt64(_value, CultureInfo.InvariantCulture));
            if (t == typeof(DateTimeOffset))
                return _value is string ds ? DateTimeOffset.Parse(ds, CultureInfo.InvariantCulture) : new DateTimeOffset(Convert.ToDateTime(_value, CultureInfo.InvariantCulture));
            if (t == typeof(Guid))
                return Guid.Parse(_value.ToString());
            if (t == typeof(ObjectId))
                return ObjectId.Parse(_value.ToString());
            if (t == typeof(string))
                return Convert.ToString(_value, CultureInfo.InvariantCulture);
            if (t == typeof(ulong) && _value is long l)
                return unchecked((ulong)l);
            return Convert.ChangeType(_value, t, CultureInfo.InvariantCulture);
        }

        public static implicit operator RealmValue(string v) => new RealmValue(RealmValueType.String, v);
        public static implicit operator RealmValue(byte[] v) => new RealmValue(RealmValueType.Data, v);
        public static implicit operator RealmValue(RealmObjectBase v) => new RealmValue(RealmValueType.Object, v);
        public static explicit operator string(RealmValue v) => v._value == null ? null : v.To<string>();
        public static explicit operator byte[](RealmValue v) => (byte[])v._value;

        public bool Equals(RealmValue other) => Equals(_value, other._value) ||
            (_value is byte[] a && other._value is byte[] b && a.AsSpan().SequenceEqual(b));
        public override bool Equals(object obj) => obj is RealmValue rv && Equals(rv);
        public override int GetHashCode() => _value?.GetHashCode() ?? 0;
        public static bool operator ==(RealmValue a, RealmValue b) => a.Equals(b);
        public static bool operator !=(RealmValue a, RealmValue b) => !a.Equals(b);
        public override string ToString() => _value == null ? "<null>" : Convert.ToString(_value, CultureInfo.InvariantCulture);
    }

    /// <summary>A value for a $N placeholder in a Filter query.</summary>
    public readonly struct QueryArgument
    {
        internal RealmValue Value { get; }

        private QueryArgument(RealmValue value) => Value = value;

        /// <summary>
        /// This stub gives conversions only for the types listed here, so a value such as a decimal
        /// or a byte[] can't be passed as a $N argument. Realm's QueryArgument also has conversions
        /// for its other stored types.
        /// </summary>
        public static implicit operator QueryArgument(RealmValue v) => new QueryArgument(v);
        public static implicit operator QueryArgument(string v) => new QueryArgument(v);
        public static implicit operator QueryArgument(bool? v) => new QueryArgument(v);
        public static implicit operator QueryArgument(long? v) => new QueryArgument(v);
        public static implicit operator QueryArgument(double? v) => new QueryArgument(v);
        public static implicit operator QueryArgument(DateTimeOffset? v) => new QueryArgument(v);
        public static implicit operator QueryArgument(Guid? v) => new QueryArgument(v);
        public static implicit operator QueryArgument(ObjectId? v) => new QueryArgument(v);
        public static implicit operator QueryArgument(RealmObjectBase v) => new QueryArgument(v);
    }
}
