/*
 * Keeps a REG_DWORD as one uint, either read from its first four bytes or given directly. Each
 * accessor and TryParse it overrides answers from that uint, and every TryParse succeeds.
 */
using System;
using System.Text.Json.Serialization;

namespace Diag.Collect.Win.Api.Registry
{
    /// <summary>A REG_DWORD: an unsigned 32-bit number.</summary>
    public class RegDword : RegValue
    {
        private uint m_value;

        /// <summary>
        /// Also used for JSON; BitConverter reads the bytes in the machine's byte order.
        /// </summary>
        [JsonConstructor]
        internal RegDword(string name, byte[] data)
            : base(name, data)
        {
            // Shorter data cannot hold a DWORD and reads as 0.
            m_value = data.Length < 4 ? 0 : BitConverter.ToUInt32(data, 0);
        }

        /// <summary>
        /// Leaves the value at 0.
        /// </summary>
        public RegDword()
            : base()
        {
        }

        public RegDword(string name, uint value)
            : base(name, BitConverter.GetBytes(value))
        {
            m_value = value;
        }

        /// <summary>
        /// A negative int keeps its bits: -1 is stored as 0xFFFFFFFF.
        /// </summary>
        public RegDword(string name, int value)
            : this(name, unchecked((uint) value))
        {
        }

        public override RegValueKind Kind => RegValueKind.Dword;

        public override bool BoolValue => m_value != 0;

        /// <summary>
        /// Reinterprets the bits: 0xFFFFFFFF reads as -1 here but as 4294967295 from LongValue and
        /// QwordValue, which widen without sign.
        /// </summary>
        public override int IntValue => unchecked((int) m_value);

        public override uint DwordValue => m_value;

        public override long LongValue => m_value;

        public override ulong QwordValue => m_value;

        public override bool TryParse(out int value)
        {
            value = unchecked((int) m_value);
            return true;
        }

        public override bool TryParse(out uint value)
        {
            value = m_value;
            return true;
        }

        public override bool TryParse(out long value)
        {
            value = m_value;
            return true;
        }

        public override bool TryParse(out ulong value)
        {
            value = m_value;
            return true;
        }

        public override string ToString() => m_value.ToString();
    }
}
