/*
 * Extension helpers on Version, string and StringBuilder used across the tool: version formatting,
 * null defaults, cutting strings at delimiters, casing, counting, escape decoding and joining.
 * Each method returns a new value and keeps no state, apart from a cached empty Version used for
 * comparison. The delimiter-based helpers share one rule: when the delimiter is absent they return
 * the whole string, or an empty string in the case of StartAfter.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace System
{
    public static class ExtensionMethods
    {
        private static readonly Version _emptyVersion = new Version();

        /// <summary>
        /// Null counts as empty, as does a version equal to new Version(): "0.0" is empty but
        /// "0.0.0" is not, because an unset Build of -1 compares lower than 0.
        /// </summary>
        public static bool IsEmptyVersion(this Version version)
        {
            if (version == null)
                return true;
            return _emptyVersion.CompareTo(version) == 0;
        }

        /// <summary>
        /// Build is -1 when the version had only two parts, so 1.2 formats as 1.2.-1.
        /// </summary>
        public static string ToMinetiaStandard(this Version version)
        {
            // use up to three version numbers, skip revision
            return $"{version.Major}.{version.Minor}.{version.Build}";
        }

        public static string ToMinetiaVersion(this string versionStr)
        {
            try
            {
                if (string.IsNullOrEmpty(versionStr))
                    return string.Empty;

                var version = new Version(versionStr);

                return $"{version.Major}.{version.Minor}.{version.Build}";

            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        public static string ConvertNull(this string str)
        {
            return str ?? string.Empty;
        }

        public static string IfNull(this string str, string ifNull)
        {
            return str ?? ifNull;
        }

        /// <summary>
        /// Unlike IfNull, an empty string is replaced as well.
        /// </summary>
        public static string IfNullOrEmpty(this string str, string ifNullOrEmpty)
        {
            return !string.IsNullOrEmpty(str) ? str : ifNullOrEmpty;
        }

        public static bool IsNullOrEmpty(this string str)
        {
            return string.IsNullOrEmpty(str);
        }

        /// <summary>
        /// Null and empty come back unchanged; "abcdef".Limit(3) gives "abc".
        /// </summary>
        public static string Limit(this string str, int maxLength)
        {
            if (string.IsNullOrEmpty(str))
                return str;
            return str.Length >= maxLength ? str.Substring(0, maxLength) : str;
        }

        public static string[] SplitOnNewLine(
            this string str,
            StringSplitOptions splitOption = StringSplitOptions.RemoveEmptyEntries)
        {
            // Only the platform newline separates lines, so where it is \r\n a bare \n stays
            // inside a line.
            return str.Split(new string[] {Environment.NewLine}, splitOption);
        }

        public static string[] SplitOnWhitespace(
            this string str,
            StringSplitOptions splitOption = StringSplitOptions.RemoveEmptyEntries)
        {
            // An empty separator array makes Split break on every whitespace character.
            return str.Split(new char[0], splitOption);
        }

        public static string TruncateAt(this string str, char delimiter)
        {
            // Returns the part before the first delimiter, so "a.b.c" cut at '.' gives "a".
            var length = str.IndexOf(delimiter);
            if (length >= 0)
                return str.Substring(0, length);
            return str;
        }

        public static string TruncateAt(this string str, char delimiter, int startIndex)
        {
            // The search starts at startIndex but the result still begins at position 0: "a.b.c"
            // with start 2 gives "a.b".
            var length = str.IndexOf(delimiter, startIndex);
            if (length >= 0)
                return str.Substring(0, length);
            return str;
        }

        public static string TruncateAt(this string str, string delimiter)
        {
            // This string overload uses the current culture's comparison, unlike the char
            // overloads.
            var length = str.IndexOf(delimiter);
            if (length >= 0)
                return str.Substring(0, length);
            return str;
        }

        public static string TruncateAt(this string str, string delimiter, int startIndex)
        {
            var startIndex1 = str.IndexOf(delimiter, startIndex);
            if (startIndex1 >= 0)
                return str.Substring(0, startIndex1);
            return str;
        }

        public static string BisectAt(
            this string str,
            char delimiter,
            bool isDelimiterRetained,
            out string second_part)
        {
            // For "key=value" the result is "key" with "value" in second_part, or "=value" when
            // the delimiter is retained; with no delimiter the whole string is returned and
            // second_part is null.
            return str.BisectAtIndex(str.IndexOf(delimiter), isDelimiterRetained ? 0 : 1, out second_part);
        }

        public static (string, string) BisectAt(
            this string str,
            string delimiter,
            bool isDelimiterRetained)
        {
            string second_part;
            // Searches with the invariant culture; the second item is null when the delimiter is
            // missing.
            var first_part = str.BisectAtIndex(str.IndexOf(delimiter, StringComparison.InvariantCulture),
                isDelimiterRetained ? 0 : delimiter.Length, out second_part);
            return isDelimiterRetained
                ? (first_part, second_part?.Substring(delimiter.Length))
                : (first_part, second_part);
        }

        public static string BisectAtLast(
            this string str,
            char delimiter,
            bool isDelimiterRetained,
            out string second_part)
        {
            // Splits at the last delimiter, so "a.b.c" gives "a.b" and "c".
            return str.BisectAtIndex(str.LastIndexOf(delimiter), isDelimiterRetained ? 0 : 1, out second_part);
        }

        public static string BisectAtIndex(
            this string str,
            int index,
            int delimiterLength,
            out string second_part)
        {
            // A negative index means no delimiter was found.
            if (index < 0)
            {
                second_part = null;
                return str;
            }

            // delimiterLength characters are skipped after index: "key=value" with index 3 and
            // length 1 gives "key" and "value"; length 0 keeps the delimiter at the start of the
            // second part.
            second_part = str.Substring(index + delimiterLength);
            return str.Substring(0, index);
        }

        public static string StartAfter(this string str, string delimiter)
        {
            var num = str.IndexOf(delimiter);
            // "path/to" after "/" gives "to"; a missing delimiter yields an empty string rather
            // than the input.
            return num < 0 ? "" : str.Substring(num + delimiter.Length);
        }

        public static string CapitalizeWords(this string str, char[] word_delimiters)
        {
            var stringBuilder = new StringBuilder(str);
            var startIndex = 0;
            // Uppercases the character that starts each word, where a word starts at 0 or right
            // after a delimiter. For "ab cd" with a space, positions 0 and 3 change, giving "Ab
            // Cd"; a delimiter directly after another is skipped because index equals startIndex.
            while (startIndex >= 0 && startIndex < str.Length)
            {
                var index = str.IndexOfAny(word_delimiters, startIndex);
                if (index != startIndex)
                    stringBuilder[startIndex] = stringBuilder[startIndex].ToString().ToUpperInvariant()[0];
                if (index < 0)
                    break;
                startIndex = index + 1;
            }

            return stringBuilder.ToString();
        }

        public static string PascalCaseToWords(this string str)
        {
            // An all-uppercase or empty string is returned as is; otherwise a space goes before
            // each capital, so "DiagTool" becomes "Diag Tool" and "HTTPServer" becomes "H T T P
            // Server".
            return str.All(char.IsUpper)
                ? str
                : string.Concat(from x in str
                    select char.IsUpper(x) ? " " + x : x.ToString()).TrimStart(' ');
        }

        public static string ReplaceRecursive(this string str, string pattern, string value)
        {
            int length, num;
            // Repeats the replacement while the string keeps shrinking: "aaaa" with "aa" to "a"
            // goes through lengths 4, 2 and 1 and stops at "a". A replacement that does not
            // shorten the string runs once.
            do
            {
                num = str.Length;
                str = str.Replace(pattern, value);
                length = str.Length;
            } while (length < num);

            return str;
        }

        public static int Count(this string str, char c)
        {
            var count = 0;
            // Each search resumes one past the last hit, so "a.b.c" counts two '.'.
            for (var index = str.IndexOf(c); index >= 0; index = str.IndexOf(c, index + 1))
                count++;
            return count;
        }

        public static bool Contains(this string source, string value, StringComparison compareMode)
        {
            // A null or empty source gives false before IndexOf runs, whatever the value.
            return !string.IsNullOrEmpty(source) && source.IndexOf(value, compareMode) >= 0;
        }

        private static int? CharToHex(char c)
        {
            // Maps 0-9, a-f and A-F to 0 through 15 and anything else to null.
            if (c >= '0' && c <= '9')
                return c - 48;
            if (c >= 'a' && c <= 'f')
                return 10 + (c - 97);
            return c >= 'A' && c <= 'F' ? 10 + (c - 65) : new int?();
        }

        public static string Unescape(this string source)
        {
            if (string.IsNullOrEmpty(source))
                return source;
            var stringBuilder = new StringBuilder(source.Length);
            var inEscape = false;
            var hexDigitsLeft = 0;
            var hasHexDigit = false;
            var hexChar = char.MinValue;
            foreach (var ch in source)
            {
                if (inEscape)
                {
                    if (hexDigitsLeft > 0)
                    {
                        int? digit = CharToHex(ch);
                        var hex = !digit.HasValue ? -1 : digit.GetValueOrDefault();
                        if (hex >= 0)
                        {
                            hasHexDigit = true;
                            hexChar = (char) (hexChar << 4 | (ushort) hex);
                            if (--hexDigitsLeft == 0)
                            {
                                stringBuilder.Append(hexChar);
                                inEscape = false;
                            }
                            continue;
                        }

                        if (hasHexDigit)
                            stringBuilder.Append(hexChar);
                    }
                    else
                    {
                        var unescaped = ch;
                        switch (ch)
                        {
                            case 'b':
                                unescaped = '\b';
                                break;
                            case 'f':
                                unescaped = '\f';
                                break;
                            case 'n':
                                unescaped = '\n';
                                break;
                            case 'r':
                                unescaped = '\r';
                                break;
                            case 't':
                                unescaped = '\t';
                                break;
                            case 'u':
                                hexChar = char.MinValue;
                                hasHexDigit = false;
                                hexDigitsLeft = 4;
                                continue;
                        }

                        stringBuilder.Append(unescaped);
                        inEscape = false;
                        continue;
                    }
                }

                inEscape = false;
                if (ch == '\\')
                {
                    inEscape = true;
                    hexDigitsLeft = 0;
                }
                else
                {
                    stringBuilder.Append(ch);
                }
            }

            return stringBuilder.ToString();
        }

        public static bool IsAllNumeric(this string value)
        {
            // char.IsNumber accepts any Unicode numeric character, not just 0-9; null and empty
            // give false.
            return !value.IsNullOrEmpty() && value.All(char.IsNumber);
        }

        public static bool IsAnyNumeric(this string value)
        {
            return !value.IsNullOrEmpty() && value.Any(char.IsNumber);
        }

        public static string TrimAllWhitespace(this string str)
        {
            var stringBuilder = new StringBuilder();
            // Removes every whitespace character, including those inside the text, not only at the
            // ends.
            foreach (var c in str.ToCharArray())
                if (!char.IsWhiteSpace(c))
                    stringBuilder.Append(c);
            return stringBuilder.ToString();
        }

        public static string ToDelimitedList(this IList<string> strs, string delimiter)
        {
            var stringBuilder = new StringBuilder();
            // Empty leading items add no delimiter because AppendDelimited only adds one once the
            // builder has text, so "", a, b gives "a b".
            foreach (var str in strs)
                stringBuilder.AppendDelimited(str, delimiter);
            return stringBuilder.ToString();
        }
    }
}
namespace System.Text
{
    public static class ExtensionMethods
    {
        public static void AppendDelimited(this StringBuilder sb, string value, string delim)
        {
            // No delimiter is added to an empty builder, so the first value is not preceded by
            // one.
            if (sb.Length > 0)
                sb.Append(delim);
            sb.Append(value);
        }
    }
}
