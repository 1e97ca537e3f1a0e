// Stand-in for the Realm package: RealmValue's conversions to and from the stored value types.
// Generated list; integers are held as long.
using System;
using MongoDB.Bson;

namespace Realms
{
    public readonly partial struct RealmValue
    {
        public static implicit operator RealmValue(bool v) => new RealmValue(RealmValueType.Bool, v);
        public static implicit operator RealmValue(bool? v) => v.HasValue ? (RealmValue)v.Value : Null;
        /// <summary>
        /// In this stub, a null value casts to the type's default (0, false and so on). A value of
        /// another stored type is converted here too, for example a Double to int or a string
        /// parsed. Realm instead throws InvalidCastException for both: the cast works only when the
        /// held type matches.
        /// </summary>
        public static explicit operator bool(RealmValue v) => v._value == null ? default : v.To<bool>();
        public static explicit operator bool?(RealmValue v) => v._value == null ? null : v.To<bool>();
        public static implicit operator RealmValue(char v) => new RealmValue(RealmValueType.Int, (long)v);
        public static implicit operator RealmValue(char? v) => v.HasValue ? (RealmValue)v.Value : Null;
        public static explicit operator char(RealmValue v) => v._value == null ? default : v.To<char>();
        public static explicit operator char?(RealmValue v) => v._value == null ? null : v.To<char>();
        public static implicit operator RealmValue(byte v) => new RealmValue(RealmValueType.Int, (long)v);
        public static implicit operator RealmValue(byte? v) => v.HasValue ? (RealmValue)v.Value : Null;
        public static explicit operator byte(RealmValue v) => v._value == null ? default : v.To<byte>();
        public static explicit operator byte?(RealmValue v) => v._value == null ? null : v.To<byte>();
        public static implicit operator RealmValue(short v) => new RealmValue(RealmValueType.Int, (long)v);
        public static implicit operator RealmValue(short? v) => v.HasValue ? (RealmValue)v.Value : Null;
        public static explicit operator short(RealmValue v) => v._value == null ? default : v.To<short>();
        public static explicit operator short?(RealmValue v) => v._value == null ? null : v.To<short>();
        public static implicit operator RealmValue(int v) => new RealmValue(RealmValueType.Int, (long)v);
        public static implicit operator RealmValue(int? v) => v.HasValue ? (RealmValue)v.Value : Null;
        public static explicit operator int(RealmValue v) => v._value == null ? default : v.To<int>();
        public static explicit operator int?(RealmValue v) => v._value == null ? null : v.To<int>();
        public static implicit operator RealmValue(long v) => new RealmValue(RealmValueType.Int, v);
        public static implicit operator RealmValue(long? v) => v.HasValue ? (RealmValue)v.Value : Null;
        public static explicit operator long(RealmValue v) => v._value == null ? default : v.To<long>();
        public static explicit operator long?(RealmValue v) => v._value == null ? null : v.To<long>();
        public static implicit operator RealmValue(uint v) => new RealmValue(RealmValueType.Int, (long)v);
        public static implicit operator RealmValue(uint? v) => v.HasValue ? (RealmValue)v.Value : Null;
        public static explicit operator uint(RealmValue v) => v._value == null ? default : v.To<uint>();
        public static explicit operator uint?(RealmValue v) => v._value == null ? null : v.To<uint>();
        public static implicit operator RealmValue(ulong v) => new RealmValue(RealmValueType.Int, unchecked((long)v));
        public static implicit operator RealmValue(ulong? v) => v.HasValue ? (RealmValue)v.Value : Null;
        public static explicit operator ulong(RealmValue v) => v._value == null ? default : v.To<ulong>();
        public static explicit operator ulong?(RealmValue v) => v._value == null ? null : v.To<ulong>();
        public static implicit operator RealmValue(float v) => new RealmValue(RealmValueType.Float, v);
        public static implicit operator RealmValue(float? v) => v.HasValue ? (RealmValue)v.Value : Null;
        public static explicit operator float(RealmValue v) => v._value == null ? default : v.To<float>();
        public static explicit operator float?(RealmValue v) => v._value == null ? null : v.To<float>();
        public static implicit operator RealmValue(double v) => new RealmValue(RealmValueType.Double, v);
        public static implicit operator RealmValue(double? v) => v.HasValue ? (RealmValue)v.Value : Null;
        public static explicit operator double(RealmValue v) => v._value == null ? default : v.To<double>();
        public static explicit operator double?(RealmValue v) => v._value == null ? null : v.To<double>();
        public static implicit operator RealmValue(decimal v) => new RealmValue(RealmValueType.Decimal128, v);
        public static implicit operator RealmValue(decimal? v) => v.HasValue ? (RealmValue)v.Value : Null;
        public static explicit operator decimal(RealmValue v) => v._value == null ? default : v.To<decimal>();
        public static explicit operator decimal?(RealmValue v) => v._value == null ? null : v.To<decimal>();
        public static implicit operator RealmValue(DateTimeOffset v) => new RealmValue(RealmValueType.Date, v);
        public static implicit operator RealmValue(DateTimeOffset? v) => v.HasValue ? (RealmValue)v.Value : Null;
        public static explicit operator DateTimeOffset(RealmValue v) => v._value == null ? default : v.To<DateTimeOffset>();
        public static explicit operator DateTimeOffset?(RealmValue v) => v._value == null ? null : v.To<DateTimeOffset>();
        public static implicit operator RealmValue(Guid v) => new RealmValue(RealmValueType.Guid, v);
        public static implicit operator RealmValue(Guid? v) => v.HasValue ? (RealmValue)v.Value : Null;
        public static explicit operator Guid(RealmValue v) => v._value == null ? default : v.To<Guid>();
        public static explicit operator Guid?(RealmValue v) => v._value == null ? null : v.To<Guid>();
        public static implicit operator RealmValue(ObjectId v) => new RealmValue(RealmValueType.ObjectId, v);
        public static implicit operator RealmValue(ObjectId? v) => v.HasValue ? (RealmValue)v.Value : Null;
        public static explicit operator ObjectId(RealmValue v) => v._value == null ? default : v.To<ObjectId>();
        public static explicit operator ObjectId?(RealmValue v) => v._value == null ? null : v.To<ObjectId>();
    }
}
