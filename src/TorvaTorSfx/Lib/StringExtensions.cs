/*
 * Small string helpers. ToDelimitedList joins through AppendDelimited, which puts the delimiter
 * before each value unless the builder is still empty.
 */
using System.Collections.Generic;
using System.Text;

namespace Diag.Lib {
    public static class StringExtensions {
        public static bool IsNullOrEmpty(this string str) {
            return string.IsNullOrEmpty(str);
        }

        public static void AppendDelimited(this StringBuilder sb, string value, string delim) {
            if (sb.Length > 0) sb.Append(delim);
            sb.Append(value);
        }

        /// <summary>
        /// Emptiness is judged by the builder's length, so leading empty strings add no delimiter.
        /// ["", "a"] with "," gives "a", while ["a", ""] gives "a,".
        /// </summary>
        public static string ToDelimitedList(this IList<string> strs, string delimiter) {
            var returnValue = new StringBuilder();
            foreach (var str in strs) returnValue.AppendDelimited(str, delimiter);
            return returnValue.ToString();
        }
    }
}
