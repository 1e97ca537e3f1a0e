using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json.Serialization;
using Microsoft.Win32;

namespace Diag.Collect.Win.Api.Registry
{
    /// <summary>
    /// One registry value: its name, its raw data and its kind. The subclasses (RegString,
    /// RegDword, RegQword, RegBinary, RegMultiString, RegExpandString, RegLink) decode the data;
    /// the members here are the fallbacks for a kind that has no better reading. A value is written
    /// to JSON (RegValueCmd, kept over a reboot) with its subclass's name, and read back from its
    /// name and data.
    /// </summary>
    [JsonDerivedType(typeof(RegString), nameof(RegString))]
    [JsonDerivedType(typeof(RegExpandString), nameof(RegExpandString))]
    [JsonDerivedType(typeof(RegLink), nameof(RegLink))]
    [JsonDerivedType(typeof(RegMultiString), nameof(RegMultiString))]
    [JsonDerivedType(typeof(RegDword), nameof(RegDword))]
    [JsonDerivedType(typeof(RegQword), nameof(RegQword))]
    [JsonDerivedType(typeof(RegBinary), nameof(RegBinary))]
    public abstract class RegValue
    {
        protected RegValue()
        {
        }

        protected RegValue(string name, byte[] data)
        {
            Name = name;
            Data = data ?? Array.Empty<byte>();
        }

        /// <summary>The value name; the empty string is the key's default value.</summary>
        public string Name { get; set; }

        /// <summary>The raw bytes as stored in the registry.</summary>
        public byte[] Data { get; set; }

        public abstract RegValueKind Kind { get; }

        public virtual string StringValue => ToString();

        public virtual string ExpandedValue => StringValue;

        public virtual string[] StringValues => new[] { ToString() };

        public virtual bool BoolValue => false;

        public virtual bool GetBoolValue(ICollection<string> true_tokens) => BoolValue;

        public virtual bool GetBoolValue(string true_token) => BoolValue;

        public virtual int IntValue => TryParse(out int value) ? value : 0;

        public virtual uint DwordValue => TryParse(out uint value) ? value : 0;

        public virtual long LongValue => TryParse(out long value) ? value : 0;

        public virtual ulong QwordValue => TryParse(out ulong value) ? value : 0;

        public virtual DateTime FiletimeValue => DateTime.MinValue;

        public virtual bool GetValue(out DateTime value)
        {
            value = DateTime.MinValue;
            return false;
        }

        public virtual bool TryParse(out int value)
        {
            value = 0;
            return false;
        }

        public virtual bool TryParse(out uint value)
        {
            value = 0;
            return false;
        }

        public virtual bool TryParse(out long value)
        {
            value = 0;
            return false;
        }

        public virtual bool TryParse(out ulong value)
        {
            value = 0;
            return false;
        }

        public virtual string ToString(char delimiter) => ToString();

        /// <summary>Hex pairs of the raw data, e.g. "0A FF".</summary>
        public override string ToString()
        {
            return Data == null || Data.Length == 0 ? string.Empty : BitConverter.ToString(Data).Replace("-", " ");
        }

        /// <summary>
        /// The value as the object Microsoft.Win32.RegistryKey.SetValue takes for this kind.
        /// </summary>
        public virtual object GetValue()
        {
            switch (Kind)
            {
                case RegValueKind.String:
                case RegValueKind.ExpandString:
                case RegValueKind.Link:
                    return StringValue;
                case RegValueKind.Dword:
                    return IntValue;
                case RegValueKind.Qword:
                    return LongValue;
                case RegValueKind.MultiString:
                    return StringValues;
                default:
                    return Data ?? Array.Empty<byte>();
            }
        }

        /// <summary>The Microsoft.Win32 kind to write this value with.</summary>
        public RegistryValueKind RegistryValueKind
        {
            get
            {
                switch (Kind)
                {
                    case RegValueKind.String:
                    case RegValueKind.Link:
                        return RegistryValueKind.String;
                    case RegValueKind.ExpandString:
                        return RegistryValueKind.ExpandString;
                    case RegValueKind.Dword:
                        return RegistryValueKind.DWord;
                    case RegValueKind.Qword:
                        return RegistryValueKind.QWord;
                    case RegValueKind.MultiString:
                        return RegistryValueKind.MultiString;
                    case RegValueKind.None:
                        return RegistryValueKind.None;
                    default:
                        return RegistryValueKind.Binary;
                }
            }
        }

        /// <summary>A string as REG_SZ data: UTF-16LE followed by a NUL.</summary>
        public static byte[] GetBytes(string value)
        {
            return Encoding.Unicode.GetBytes((value ?? string.Empty) + "\0");
        }

        /// <summary>
        /// Builds the typed value for what Microsoft.Win32.RegistryKey.GetValue returned.
        /// <paramref name="expanded"/> is the expanded text of an ExpandString, when known.
        /// </summary>
        public static RegValue Create(string name, RegistryValueKind kind, object value, string expanded = null)
        {
            switch (value)
            {
                case null:
                    return null;
                case string s when kind == RegistryValueKind.ExpandString:
                    return new RegExpandString(name, GetBytes(s), expanded);
                case string s:
                    return new RegString(name, s);
                case int i:
                    return new RegDword(name, i);
                case long l:
                    return new RegQword(name, l);
                case string[] arr:
                    return new RegMultiString(name, arr);
                case byte[] bytes:
                    return new RegBinary(name, bytes, kind);
                default:
                    return new RegString(name, value.ToString());
            }
        }

        /// <summary>Two values are equal when name, kind and data match.</summary>
        public static bool operator ==(RegValue a, RegValue b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (a is null || b is null) return false;
            return string.Equals(a.Name, b.Name, StringComparison.OrdinalIgnoreCase) &&
                   a.Kind == b.Kind &&
                   (a.Data ?? Array.Empty<byte>()).SequenceEqual(b.Data ?? Array.Empty<byte>());
        }

        public static bool operator !=(RegValue a, RegValue b) => !(a == b);

        public override bool Equals(object obj) => obj is RegValue other && this == other;

        public override int GetHashCode() => (Name?.ToLowerInvariant(), Kind).GetHashCode();
    }
}
