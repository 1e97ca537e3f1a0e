using System;

namespace Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib.Cc
{
    /// <summary>
    /// A typed value read with CcValue&lt;T&gt;; Type is what GetCcValue is asked for.
    /// </summary>
    public abstract class CcData
    {
        public abstract CcDtoHelper.CcValueType Type { get; }
        public abstract string ValueStr { get; }
        internal abstract void Set(CcNativeValue native);
    }

    public class CcDword : CcData
    {
        public uint Value { get; private set; }
        public override CcDtoHelper.CcValueType Type => CcDtoHelper.CcValueType.Dword;
        public override string ValueStr => Value.ToString();
        internal override void Set(CcNativeValue native) => Value = native.Dword;
    }

    public class CcString : CcData
    {
        public string Value { get; private set; }
        public override CcDtoHelper.CcValueType Type => CcDtoHelper.CcValueType.String;
        public override string ValueStr => Value ?? string.Empty;
        internal override void Set(CcNativeValue native) => Value = native.String;
    }

    /// <summary>
    /// A Windows file time (100 ns ticks since 1601, UTC), kept as the 64-bit number; its text
    /// form is that number in decimal.
    /// </summary>
    public class CcFileTime : CcData
    {
        public ulong Value { get; private set; }

        public CcFileTime()
        {
        }

        /// <summary>
        /// Reads the decimal text form; text that is not a number gives file time zero.
        /// </summary>
        public CcFileTime(string valueStr)
        {
            ulong.TryParse(valueStr, out var value);
            Value = value;
        }

        public DateTime AsDateTime => DateTime.FromFileTime((long)Value);

        public override CcDtoHelper.CcValueType Type => CcDtoHelper.CcValueType.FileTime;
        public override string ValueStr => Value.ToString();
        internal override void Set(CcNativeValue native) => Value = native.ULong;
    }

    /// <summary>
    /// One named value of a GetCcValues list, in its text form.
    /// </summary>
    public class CcNamedValue
    {
        public string Name { get; }
        public CcDtoHelper.CcValueType Type { get; }
        public string ValueStr { get; }

        internal CcNamedValue(CcNativeValue native)
        {
            Name = native.Name;
            Type = native.Type;
            ValueStr = native.ValueStr;
        }
    }
}
