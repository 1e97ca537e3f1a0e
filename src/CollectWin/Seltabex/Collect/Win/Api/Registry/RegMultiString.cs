/*
 * Represents a registry multi-string value as a list of strings kept alongside the raw UTF-16
 * bytes held by the base value. Raw data is split into the list at aligned NUL-NUL pairs. A list
 * built from strings is encoded back into bytes with a NUL terminator after each entry plus a
 * final one, so both forms describe the same entries.
 */
using System;
using System.Text;
using System.Collections.Generic;


namespace Diag.Collect.Win.Api.Registry
{
using System.Linq;
    public class
    RegMultiString : RegValue
    {
        private List<String> m_values;

        [System.Text.Json.Serialization.JsonConstructor]
        internal
        RegMultiString (string name, byte[] data)
            : base (name, data)
        {
            m_values = new List<String>();

            int position = 0;
            int nextpos = 0;

            UnicodeEncoding unicode = new UnicodeEncoding();

            // Each pass scans two-byte units to the next aligned NUL-NUL, e.g. the 10 bytes of
            // "a",NUL,"b",NUL,NUL yield "a" and "b", then the empty unit at offset 8 ends the loop
            // because 8+2 equals the length.
            while (position < data.Length-1)
            {
                nextpos = position;

                for (nextpos = position; nextpos < data.Length-1; nextpos += 2)
                    if (data[nextpos] == 0 && data[nextpos+1] == 0)
                        break;

                if (nextpos == position)
                {       // Extra NUL-NUL means end of list, but only if it's the last NUL-NUL
                    if (nextpos+2 == data.Length)
                    {
                        break;
                    }
                    else
                    {   // otherwise it's an empty string entry
                        m_values.Add (String.Empty);
                        position = nextpos+2;
                        continue;
                    }
                }

                // When no terminator is found the scan runs to the end, so trailing text without a
                // NUL-NUL is still kept as the last entry.
                m_values.Add (unicode.GetString (data, position, nextpos-position));
                position = nextpos+2;
            }
        }

        public
        RegMultiString ()
            : base ()
        {
        }

        /// <summary>
        /// A null array gives an empty list and null entries become empty strings, so the encoder
        /// never sees a null.
        /// </summary>
        public
        RegMultiString (string name, string[] values)
            : this (name, ImportStrings (values))
        {
        }

        /// <summary>
        /// The same list is encoded for the base and then stored, so StringValues and the raw bytes
        /// hold the same entries.
        /// </summary>
        private
        RegMultiString (string name, List<string> values)
            : base (name, ConvertStrings (values))
        {
            m_values = values;
        }

        private static List<string>
        ImportStrings (string[] values)
        {
            List<string> list = new List<string>();

            if (values != null)
            {
                foreach (string s in values)
                {
                    list.Add (s == null ? "" : s);
                }
            }
            return (list);
        }

        private static byte[]
        ConvertStrings (List<string> values)
        {
            UnicodeEncoding uc = new UnicodeEncoding();

            // Sizing example: {"ab", ""} needs 2 for the final NUL-NUL plus (4+2) plus (0+2),
            // giving 10 bytes.
            int size = 2;   // for the last explicit double-NUL

            foreach (var s in values)
                size += uc.GetByteCount (s) + 2;

            var barr = new byte[size];
            int pos = 0;

            foreach (string s in values)
            {
                pos += uc.GetBytes (s, 0, s.Length, barr, pos);
                // Each entry ends with two zero bytes; the pair written after the loop closes the
                // list, so an empty list encodes to just two zero bytes, which the parsing
                // constructor reads back as an empty list.
                barr[pos++] = barr[pos++] = 0;
            }

            barr[pos++] = barr[pos++] = 0;

            return barr;
        }

        public override RegValueKind
        Kind
        {
            get { return RegValueKind.MultiString; }
        }

        public override string[]
        StringValues
        {
            // Returns a new array, so callers cannot change the stored list through it.
            get { return m_values.ToArray<string>(); }
        }

        public override string
        ToString ()
        {
            return ToString ('\n');
        }

        public override string
        ToString (char delimiter)
        {
            // Each entry is prefixed with the delimiter and the leading one is then dropped, e.g.
            // ["a","","b"] with '\n' gives "a\n\nb".
            if (m_values.Count == 0)
                return "";

            string result = "";

            foreach (string s in m_values)
                result += (delimiter + s);

            return result.Substring (1);
        }
    }
}
