// Stand-in for the Realm package: the part of the Realm query language the code passes to Filter:
// comparisons (==, =, !=, <>, <, <=, >, >=), string operators (CONTAINS, BEGINSWITH, ENDSWITH, LIKE,
// with [c] for case-insensitive), AND/&&, OR/||, NOT/!, parentheses, TRUEPREDICATE/FALSEPREDICATE,
// literals ('…', "…", numbers, true, false, nil/null) and $N arguments, on property paths (A.B).
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Realms.Exceptions;

namespace Realms
{
    internal sealed class RealmQueryParser
    {
        private static readonly ConcurrentDictionary<(Type, string), PropertyInfo> _props = new ConcurrentDictionary<(Type, string), PropertyInfo>();
        private readonly string _s;
        private readonly QueryArgument[] _args;
        private int _i;

        private RealmQueryParser(string s, QueryArgument[] args)
        {
            _s = s ?? throw new ArgumentNullException(nameof(s));
            _args = args ?? Array.Empty<QueryArgument>();
        }

        public static Func<object, bool> Parse(string predicate, QueryArgument[] args)
        {
            var parser = new RealmQueryParser(predicate, args);
            var result = parser.ParseOr();
            parser.SkipSpace();
            // Any leftover text fails here, including the SORT, DISTINCT and LIMIT clauses and the
            // ANY, ALL and IN forms, which Realm accepts in a Filter string.
            if (parser._i < parser._s.Length)
                throw parser.Error("unexpected '" + parser._s.Substring(parser._i) + "'");
            return result;
        }

        private Func<object, bool> ParseOr()
        {
            var left = ParseAnd();
            while (Accept("||") || AcceptWord("OR"))
            {
                var l = left;
                var r = ParseAnd();
                left = o => l(o) || r(o);
            }
            return left;
        }

        private Func<object, bool> ParseAnd()
        {
            var left = ParseNot();
            while (Accept("&&") || AcceptWord("AND"))
            {
                var l = left;
                var r = ParseNot();
                left = o => l(o) && r(o);
            }
            return left;
        }

        private Func<object, bool> ParseNot()
        {
            SkipSpace();
            if ((Peek('!') && !PeekAt(1, '=')) ? Accept("!") : AcceptWord("NOT"))
            {
                var inner = ParseNot();
                return o => !inner(o);
            }
            if (Accept("("))
            {
                var inner = ParseOr();
                if (!Accept(")"))
                    throw Error("expected ')'");
                return inner;
            }
            if (AcceptWord("TRUEPREDICATE"))
                return _ => true;
            if (AcceptWord("FALSEPREDICATE"))
                return _ => false;
            return ParseComparison();
        }

        private Func<object, bool> ParseComparison()
        {
            var left = ParseOperand();
            SkipSpace();
            string op = null;
            foreach (var candidate in new[] { "==", "!=", "<>", "<=", ">=", "=", "<", ">" })
                if (Accept(candidate))
                {
                    op = candidate;
                    break;
                }
            if (op == null)
                foreach (var word in new[] { "CONTAINS", "BEGINSWITH", "ENDSWITH", "LIKE" })
                    if (AcceptWord(word))
                    {
                        op = word;
                        break;
                    }
            if (op == null)
                throw Error("expected a comparison operator");
            var ignoreCase = Accept("[c]");
            var right = ParseOperand();
            return o => Compare(op, ignoreCase, left(o), right(o));
        }

        private Func<object, object> ParseOperand()
        {
            SkipSpace();
            if (_i >= _s.Length)
                throw Error("expected a value");
            var c = _s[_i];
            if (c == '\'' || c == '"')
            {
                var text = ParseString(c);
                return _ => text;
            }
            if (c == '$')
            {
                _i++;
                var start = _i;
                while (_i < _s.Length && char.IsDigit(_s[_i]))
                    _i++;
                var n = int.Parse(_s.Substring(start, _i - start), CultureInfo.InvariantCulture);
                if (n >= _args.Length)
                    throw Error($"no argument for ${n}");
                var value = _args[n].Value.Value;
                return _ => value;
            }
            if (char.IsDigit(c) || c == '-' || c == '+')
            {
                var start = _i++;
                while (_i < _s.Length && (char.IsLetterOrDigit(_s[_i]) || _s[_i] == '.'))
                    _i++;
                var text = _s.Substring(start, _i - start);
                object number = long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var l) ? l
                    : double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
                return _ => number;
            }
            var path = ParsePath();
            switch (path.ToLowerInvariant())
            {
                case "true": return _ => true;
                case "false": return _ => false;
                case "nil":
                case "null": return _ => null;
            }
            // Each segment is looked up by CLR property name only when the predicate runs, so an
            // unknown name throws only once an object is tested, and a segment such as @count or
            // @size is not supported. Realm checks property names when Filter is called and does
            // support these.
            var parts = path.Split('.');
            return o =>
            {
                foreach (var part in parts)
                {
                    if (o == null)
                        return null;
                    var pi = _props.GetOrAdd((o.GetType(), part), k => k.Item1.GetProperty(k.Item2))
                        ?? throw new RealmException($"'{o.GetType().Name}' has no property '{part}' (query: {_s})");
                    o = pi.GetValue(o);
                }
                return o;
            };
        }

        private string ParsePath()
        {
            var start = _i;
            while (_i < _s.Length && (char.IsLetterOrDigit(_s[_i]) || _s[_i] == '_' || _s[_i] == '.' || _s[_i] == '@'))
                _i++;
            if (_i == start)
                throw Error("expected a property name or value");
            return _s.Substring(start, _i - start);
        }

        private string ParseString(char quote)
        {
            var sb = new StringBuilder();
            for (_i++; _i < _s.Length; _i++)
            {
                var c = _s[_i];
                if (c == quote)
                {
                    _i++;
                    return sb.ToString();
                }
                if (c == '\\' && _i + 1 < _s.Length)
                {
                    c = _s[++_i];
                    c = c switch { 'n' => '\n', 'r' => '\r', 't' => '\t', '0' => '\0', _ => c };
                }
                sb.Append(c);
            }
            throw Error("unterminated string");
        }

        private static bool Compare(string op, bool ignoreCase, object left, object right)
        {
            switch (op)
            {
                case "CONTAINS":
                case "BEGINSWITH":
                case "ENDSWITH":
                case "LIKE":
                    if (left == null || right == null)
                        return false;
                    var a = Convert.ToString(left, CultureInfo.InvariantCulture);
                    var b = Convert.ToString(right, CultureInfo.InvariantCulture);
                    var cmp = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
                    return op switch
                    {
                        "CONTAINS" => a.IndexOf(b, cmp) >= 0,
                        "BEGINSWITH" => a.StartsWith(b, cmp),
                        "ENDSWITH" => a.EndsWith(b, cmp),
                        _ => Regex.IsMatch(a, "^" + Regex.Escape(b).Replace("\\*", ".*").Replace("\\?", ".") + "$",
                            (ignoreCase ? RegexOptions.IgnoreCase : RegexOptions.None) | RegexOptions.Singleline),
                    };
            }
            int? order = Order(left, right, ignoreCase);
            return op switch
            {
                "==" or "=" => order == 0,
                "!=" or "<>" => order != 0,
                "<" => order < 0,
                "<=" => order <= 0,
                ">" => order > 0,
                _ => order >= 0,
            };
        }

        /// <summary>Orders two values, bringing a literal to the other side's type; null if they can't be compared.</summary>
        private static int? Order(object left, object right, bool ignoreCase)
        {
            if (left == null || right == null)
                return left == null && right == null ? 0 : (int?)null;
            if (left is RealmObjectBase || right is RealmObjectBase)
                return ReferenceEquals(left, right) ? 0 : (int?)null;
            if (IsNumber(left) && IsNumber(right))
                return left is double or float or decimal || right is double or float or decimal
                    ? Convert.ToDecimal(left, CultureInfo.InvariantCulture).CompareTo(Convert.ToDecimal(right, CultureInfo.InvariantCulture))
                    : Convert.ToInt64(left, CultureInfo.InvariantCulture).CompareTo(Convert.ToInt64(right, CultureInfo.InvariantCulture));
            if (left is string ls && right is string rs)
                return string.Compare(ls, rs, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);
            try
            {
                // A string literal compared with a number, date, bool, Guid or ObjectId property.
                if (left is string)
                    left = RealmValue.FromObject(left).ToType(right.GetType());
                else
                    right = RealmValue.FromObject(right).ToType(left.GetType());
            }
            catch (Exception e) when (e is FormatException or InvalidCastException or OverflowException)
            {
                return null;
            }
            return left is IComparable comparable && left.GetType() == right.GetType()
                ? comparable.CompareTo(right)
                : Equals(left, right) ? 0 : (int?)null;
        }

        private static bool IsNumber(object o) => o is byte or sbyte or short or ushort or int or uint or long or ulong or float or double or decimal;

        private void SkipSpace()
        {
            while (_i < _s.Length && char.IsWhiteSpace(_s[_i]))
                _i++;
        }

        private bool Peek(char c) => _i < _s.Length && _s[_i] == c;

        private bool PeekAt(int offset, char c) => _i + offset < _s.Length && _s[_i + offset] == c;

        private bool Accept(string token)
        {
            SkipSpace();
            if (string.CompareOrdinal(_s, _i, token, 0, token.Length) != 0)
                return false;
            _i += token.Length;
            return true;
        }

        private bool AcceptWord(string word)
        {
            SkipSpace();
            if (_i + word.Length > _s.Length || string.Compare(_s, _i, word, 0, word.Length, StringComparison.OrdinalIgnoreCase) != 0)
                return false;
            var end = _i + word.Length;
            if (end < _s.Length && (char.IsLetterOrDigit(_s[end]) || _s[end] == '_'))
                return false;
            _i = end;
            return true;
        }

        private RealmException Error(string message) => new RealmException($"Invalid query '{_s}' at {_i}: {message}");
    }
}
