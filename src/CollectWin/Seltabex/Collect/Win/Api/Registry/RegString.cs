/*
 * Represents a registry string value decoded from UTF-16 bytes up to the first aligned NUL pair,
 * or built from a .NET string whose bytes come from RegValue.GetBytes. The text feeds
 * case-insensitive boolean matching against a built-in or caller-given token set. The numeric
 * parsers read ExpandedValue, so a subclass that overrides it parses the expanded text.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace Diag.Collect.Win.Api.Registry
{
    public class
    RegString : RegValue
    {
        private String m_value;

        [System.Text.Json.Serialization.JsonConstructor]
        internal
        RegString (string name, byte[] data)
            : base (name, data)
        {
            int position = 0;

            // Stops at the first two-byte NUL, so "hi",NUL,NUL gives "hi" and anything after that
            // NUL is ignored; with no terminator an even-length buffer is decoded whole.
            for (position = 0; position < data.Length-1; position += 2)
                if (data[position] == 0 && data[position+1] == 0)
                    break;

            m_value = new UnicodeEncoding().GetString (data, 0, position);
        }

        public
        RegString ()
            : base ()
        {
        }

        public
        RegString (string name, string value)
            : base (name, RegValue.GetBytes (value))
        {
            m_value = value;
        }

        public override RegValueKind
        Kind
        {
            get { return RegValueKind.String; }
        }

        public override string
        StringValue
        {
            get { return m_value; }
        }

        public override bool
        BoolValue
        {
            // Uses the fixed token list below, so "Yes" or "ON" read as true, while any other
            // text, "0" included, reads as false.
            get { return GetBoolValue (m_trueTokens); }
        }

        private static readonly string[] m_trueTokens =
            {"1", "t", "true", "y", "yes", "enable", "enabled", "on"};


        public override bool
        GetBoolValue (ICollection<string> true_tokens)
        {
            // Both sides are lowered with the invariant culture, so caller tokens may use any case
            // and the result does not depend on the current culture.
            string s = m_value.ToLowerInvariant();

            foreach (string tok in true_tokens)
                if (s == tok.ToLowerInvariant())
                    return true;

            return false;
        }

        public override bool
        GetBoolValue (string true_token)
        {
            return m_value.ToLowerInvariant() == true_token.ToLowerInvariant();
        }

        public override
        string[] StringValues
        {
            get { return new string[] {m_value}; }
        }

        public override string
        ToString ()
        {
            return m_value;
        }

        /// <summary>
        /// Standard TryParse rules apply: surrounding whitespace is allowed, and empty or
        /// out-of-range text returns false with value 0.
        /// </summary>
        public override bool
        TryParse (out int value)
        {
            return Int32.TryParse (ExpandedValue, out value);
        }

        public override bool
        TryParse (out uint value)
        {
            return UInt32.TryParse (ExpandedValue, out value);
        }

        public override bool
        TryParse (out long value)
        {
            return Int64.TryParse (ExpandedValue, out value);
        }

        public override bool
        TryParse (out ulong value)
        {
            return UInt64.TryParse (ExpandedValue, out value);
        }
    }
}
