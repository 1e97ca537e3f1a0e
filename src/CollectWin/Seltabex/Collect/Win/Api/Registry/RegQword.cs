/*
 * Represents a 64-bit registry value held as an unsigned number, decoded from or encoded to the
 * raw bytes with BitConverter in the machine's byte order. Narrower numeric views truncate without
 * overflow checks, and the value can also be read as a FILETIME date.
 */
using System;

namespace Diag.Collect.Win.Api.Registry
{
    public class RegQword : RegValue
    {
        private ulong m_value;

        [System.Text.Json.Serialization.JsonConstructor]
        internal
        RegQword (string name, Byte[] data)
            : base (name, data)
        {
            // Data shorter than eight bytes yields zero rather than reading past the array; only
            // the first eight bytes are used.
            if (data.Length < 8)
                m_value = 0;
            else
                m_value = BitConverter.ToUInt64 (data, 0);
        }

        public
        RegQword ()
            : base ()
        {
        }

        public
        RegQword (string name, ulong value)
            : base (name, BitConverter.GetBytes (value))
        {
            m_value = value;
        }

        /// <summary>
        /// A negative long is stored by its bit pattern, e.g. -1 becomes 0xFFFFFFFFFFFFFFFF, and
        /// LongValue turns it back into -1.
        /// </summary>
        public
        RegQword (string name, long value)
            : base (name, BitConverter.GetBytes ((ulong) value))
        {
            m_value = (ulong) value;
        }

        public override RegValueKind
        Kind
        {
            get { return RegValueKind.Qword; }
        }

        public override bool
        BoolValue
        {
            get { return (m_value != 0); }
        }

        public override int
        IntValue
        {
            // Keeps only the low 32 bits, e.g. 0x100000005 reads as 5.
            get { return unchecked ((int) m_value); }
        }

        public override uint
        DwordValue
        {
            get { return unchecked ((uint) m_value); }
        }

        public override long
        LongValue
        {
            get { return unchecked ((long) m_value); }
        }

        public override ulong
        QwordValue
        {
            get { return m_value; }
        }

        public override DateTime
        FiletimeValue
        {
            get
            {
                // Zero maps to DateTime.MinValue; any other value is taken as a FILETIME and
                // converted to local time.
                if (m_value == 0)
                    return DateTime.MinValue;

                return DateTime.FromFileTime (this.LongValue);
            }
        }

        /// <summary>
        /// Returns true without checking the value; the conversion itself is done by FiletimeValue.
        /// </summary>
        public override bool
        GetValue (out DateTime value)
        {
            value = this.FiletimeValue;
            return true;
        }

        public override string
        ToString ()
        {
            return m_value.ToString ();
        }
    }
}
