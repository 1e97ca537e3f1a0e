/*
 * Turns a small C#-style lambda filter string into a Realm query string, building two forms at
 * once: one with $N placeholders plus matching argument arrays, and one with values written inline
 * where that is possible. Translate checks for null and for length, then hands the text to a new
 * Parser. The parser's recursive descent nests ParseLambda, ParseOr, ParseAnd, ParseTerm and
 * ParseComparison, and all of them share one cursor and the growing argument lists. Each level
 * returns a Frag holding both renderings, and parent levels join those with AND or OR. Any input
 * outside the subset stops the parse with a LegacyWhereException that carries the source text and
 * an offset.
 */
using Seltabex.Database;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using Realms;

namespace Diag.Database
{
    /// <summary>
    /// Translation of legacy lambda filter strings ("Where" strings over single property
    /// comparisons) into Realm RQL.
    ///
    /// Scope: boolean combinations of <c>parameter.Property [== | !=] literal</c> predicates and
    /// bare boolean properties. Anything else throws a <see cref="LegacyWhereException"/>;
    /// the caller decides how to degrade.
    /// </summary>
    public static class LegacyWhereRql
    {
        #region Explicit bounds

        /// <summary>Maximum length of a <c>Where</c> string, 4 KB.</summary>
        internal const int MaxLength = 4096;

        /// <summary>Maximum depth of nested parentheses.</summary>
        internal const int MaxDepth = 24;

        /// <summary>Maximum number of comparisons in one expression.</summary>
        internal const int MaxTerms = 256;

        /// <summary>Maximum length of an identifier (lambda parameter, property name).</summary>
        internal const int MaxIdentifierLength = 64;

        /// <summary>Maximum length of a string literal's content.</summary>
        internal const int MaxLiteralLength = 1024;

        /// <summary>
        /// RQL keywords and special identifiers are rejected as property names.
        /// </summary>
        private static readonly HashSet<string> _rqlKeywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "and", "or", "not", "nil", "null", "true", "false", "truepredicate", "falsepredicate",
            "subquery", "sort", "distinct", "limit", "in", "between", "like", "contains",
            "beginswith", "endswith", "fulltext", "any", "all", "none", "inf", "infinity", "nan"
        };

        #endregion

        #region Translation

        /// <summary>
        /// Translates a legacy lambda filter string.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Grammar: <c>param =&gt; expr</c>, where <c>expr</c> combines terms of the form
        /// <c>param.Property [("==" | "!=") literal]</c> with <c>&amp;&amp;</c>, <c>||</c> and parentheses.
        /// A bare <c>param.Property</c> is treated as <c>Property == true</c>.
        /// </para>
        /// <para>
        /// Literals are a double quoted string, a plain (optionally negative) 64 bit integer,
        /// <c>true</c>, <c>false</c> or <c>null</c>; anything else throws.
        /// </para>
        /// </remarks>
        /// <param name="where">The legacy filter string, a lambda body opened by <c>parameter =&gt;</c>.</param>
        /// <returns>A <see cref="RqlPredicate"/>, with placeholders and inline form.</returns>
        /// <exception cref="LegacyWhereException">
        /// The string is null, malformed, too long or deeper than the bounds, or not the supported subset.
        /// </exception>
        public static RqlPredicate Translate(string @where)
        {
            // Passing null skips the model property check, so only the grammar and the RQL keyword
            // list limit which property names get through.
            return Translate(@where, null);
        }

        /// <summary>
        /// Translates a legacy lambda filter string.
        /// </summary>
        /// <param name="where">The legacy filter string.</param>
        /// <param name="allowedProperties">
        /// Property names of the queried model, or null to skip the check.
        /// </param>
        /// <returns>A <see cref="RqlPredicate"/>, with placeholders and inline form.</returns>
        public static RqlPredicate Translate(
            string            @where,
            ICollection<string> allowedProperties)
        {
            // Null is rejected here, before any parser exists, with no source text and offset 0.
            if (@where == null)
            {
                throw new LegacyWhereException("the Where string is null", null, 0);
            }

            // The bound applies to the raw length, whitespace included; a string of exactly
            // MaxLength characters still goes on to parsing.
            if (@where.Length > MaxLength)
            {
                throw new LegacyWhereException(
                    $"the Where string is longer than {MaxLength} characters", @where, 0);
            }

            // Each call gets a new Parser, so the cursor, depth, term count and argument lists
            // start empty every time.
            var p = new Parser(@where, allowedProperties);

            return p.ParseLambda();
        }

        /// <summary>
        /// Recursive descent over the subset grammar. The lambda parameter is read first;
        /// every member access must be rooted at it.
        /// The placeholder form and the inline form are built side by side.
        /// </summary>
        private sealed class Parser
        {
            /// <summary>
            /// The full source text; every cursor position and error offset is an index into it.
            /// </summary>
            private readonly string                  _s;
            /// <summary>
            /// Optional list of allowed names; the parser adds no comparer, so the collection's own
            /// Contains decides how names are compared.
            /// </summary>
            private readonly ICollection<string> _allowedProperties;

            /// <summary>
            /// Set once by ParseLambda; every member access must start with exactly this name,
            /// compared ordinally and case sensitively.
            /// </summary>
            private string _param;

            /// <summary>
            /// Cursor into _s; it only moves forward, and Eof becomes true once it reaches the end.
            /// </summary>
            private int    _i;
            private int    _depth;
            /// <summary>
            /// Running count of comparisons, bare boolean properties included, checked against
            /// MaxTerms.
            /// </summary>
            private int    _terms;

            /// <summary>
            /// Placeholder arguments in order of appearance; entry N is what $N in the RQL form
            /// refers to.
            /// </summary>
            private readonly List<QueryArgument> _args = new List<QueryArgument>();
            /// <summary>
            /// The same values as plain objects, kept in step with _args so that both arrays share
            /// indexes.
            /// </summary>
            private readonly List<object>        _values = new List<object>();

            internal Parser(
                string                  s,
                ICollection<string> allowedProperties)
            {
                _s                 = s;
                _allowedProperties = allowedProperties;
            }

            internal RqlPredicate ParseLambda()
            {
                SkipWs();

                _param = ParseIdentifier("the lambda parameter");

                SkipWs();

                // Expect does not skip whitespace itself, so the SkipWs calls around it are what
                // let both 'x=>' and 'x  =>  ' through.
                Expect("=>");

                SkipWs();

                // 'x =>' with nothing after it is reported here with a specific message, not as a
                // missing comparison.
                if (Eof)
                {
                    throw Failure("expected a filter expression after '=>'");
                }

                Frag body = ParseOr();

                SkipWs();

                // Anything left after a complete expression, such as the ';' in 'x => x.A;', is
                // named by FailUnexpected.
                if (!Eof)
                {
                    throw FailUnexpected("after the end of the filter expression");
                }

                // Example: 'x => x.Name == "a" && x.Id != 5' gives Rql 'Name == $0 AND Id != $1',
                // Inline "Name == 'a' AND Id != 5", and args and values both holding "a" and 5.
                return new RqlPredicate(body.Rql, body.Inline, _args.ToArray(), _values.ToArray());
            }

            /// <summary><c>and { "||" and }</c>. Bare &amp;&amp; chains get parentheses.</summary>
            private Frag ParseOr()
            {
                Frag first = ParseAnd();

                // If no '||' follows the first operand, that operand is returned as is and no OR
                // string is built.
                if (!PeekOp("||"))
                {
                    return first;
                }

                var rql = new StringBuilder();
                var inline = new StringBuilder();

                // AND chains among OR operands get parentheses, so 'x => x.A && x.B || x.C'
                // renders as '(A == true AND B == true) OR C == true' in both forms.
                AppendOperand(rql, inline, first, " OR ", wrapAndChains: true);

                while (PeekOp("||"))
                {
                    // PeekOp has already skipped whitespace, so _i sits on '||' and stepping two
                    // characters consumes it.
                    _i += 2;

                    AppendOperand(rql, inline, ParseAnd(), " OR ", wrapAndChains: true);
                }

                return new Frag { Rql = rql.ToString(), Inline = inline.ToString(), IsBareAndChain = false };
            }

            /// <summary><c>term { "&amp;&amp;" term }</c>, binding tighter than ||.</summary>
            private Frag ParseAnd()
            {
                Frag first = ParseTerm();

                if (!PeekOp("&&"))
                {
                    return first;
                }

                var rql      = new StringBuilder();
                var inline = new StringBuilder();

                // Operands are never wrapped at this level: a term is either a single comparison
                // or already parenthesized, so its flag is false anyway.
                AppendOperand(rql, inline, first, " AND ", wrapAndChains: false);

                while (PeekOp("&&"))
                {
                    _i += 2;

                    AppendOperand(rql, inline, ParseTerm(), " AND ", wrapAndChains: false);
                }

                // Marked as a bare chain so that, if it becomes an OR operand, AppendOperand puts
                // parentheses around it.
                return new Frag { Rql = rql.ToString(), Inline = inline.ToString(), IsBareAndChain = true };
            }

            /// <summary><c>"(" expr ")" | predicate</c>.</summary>
            private Frag ParseTerm()
            {
                SkipWs();

                if (Eof)
                {
                    throw Failure("expected a comparison");
                }

                // A '(' opens a complete nested expression that may contain '||', as in 'x.A &&
                // (x.B || x.C)'.
                if (_s[_i] == '(')
                {
                    // Depth rises before the check, so MaxDepth levels are accepted, and one more
                    // throws with the cursor on that '('.
                    if (++_depth > MaxDepth)
                    {
                        throw Failure($"parentheses are nested more than {MaxDepth} deep");
                    }

                    _i++;

                    Frag inner = ParseOr();

                    SkipWs();

                    if (Eof || _s[_i] != ')')
                    {
                        throw Failure("expected ')'");
                    }

                    _i++;
                    // Depth falls only after a matched ')', so siblings such as '(a) && (b)' each
                    // count from the same level.
                    _depth--;

                    // Source parentheses are kept in both forms; the result is not flagged as a
                    // bare chain, so the OR level adds no second pair.
                    return new Frag { Rql = "(" + inner.Rql + ")", Inline = "(" + inner.Inline + ")", IsBareAndChain = false };
                }

                return ParseComparison();
            }

            /// <summary>
            /// Parses 'param.Property', optionally followed by '==' or '!=' and a literal; the two
            /// forms differ only in how the literal is written.
            /// </summary>
            private Frag ParseComparison()
            {
                // Counted before parsing, so comparison number MaxTerms + 1 throws even if it
                // would otherwise be valid.
                if (++_terms > MaxTerms)
                {
                    throw Failure($"the expression has more than {MaxTerms} comparisons");
                }

                string prop = ParseMemberAccess();

                string op = null;

                // PeekOp leaves _i on the operator; a lone '=' matches neither operator and falls
                // to the bare path, where FailUnexpected gives its own message.
                if (PeekOp("=="))
                {
                    op = "==";
                }
                else if (PeekOp("!="))
                {
                    op = "!=";
                }

                if (op == null)
                {
                    // A bare property as a boolean filter.
                    SkipWs();

                    // A bare property must end the expression or be followed by ')', '&&' or '||';
                    // for example, 'x.A x.B' throws here.
                    if (!Eof    &&
                        _s[_i] != ')' &&
                        !PeekOp("&&") &&
                        !PeekOp("||"))
                    {
                        throw FailUnexpected("after '" + _param + "." + prop + "'");
                    }

                    // 'x => x.IsActive' becomes 'IsActive == true' in both forms and adds no
                    // argument.
                    string bare = prop + " == true";

                    return new Frag { Rql = bare, Inline = bare };
                }

                _i += 2;

                SkipWs();

                // The literal decides what follows the operator: a $N placeholder or true, false
                // or nil in the RQL form, and its inline rendering in the other form.
                ParseLiteral(out string rql, out string inline);

                var frag = new Frag();

                frag.Rql = prop + " " + op + " " + rql;

                frag.Inline = prop + " " + op + " " + inline;

                return frag;
            }

            /// <summary>
            /// Reads 'param.Property' and returns only the property name; whitespace is allowed
            /// around the dot, so 'x . Name' yields 'Name'.
            /// </summary>
            private string ParseMemberAccess()
            {
                SkipWs();

                int start = _i;

                string root = ParseIdentifier("a member access");

                // 'new' is singled out so that 'new Foo()' gets a specific message rather than a
                // generic one.
                if (string.Equals(root, "new", StringComparison.Ordinal))
                {
                    throw Failure("object creation ('new') is not supported", start);
                }

                SkipWs();

                // A call such as 'Foo(' is caught before the dot check, so the message names the
                // call.
                if (!Eof && _s[_i] == '(')
                {
                    throw Failure("method and delegate calls are not supported: '" + root + "('", start);
                }

                // A root with no '.' after it cannot be a member access; this also catches a stray
                // word where a comparison was expected.
                if (Eof || _s[_i] != '.')
                {
                    throw Failure(
                        "'" + root + "' is not a member access; only '" + _param + ".<PropertyName>' is supported",
                        start);
                }

                // Only the lambda's own parameter may be dereferenced; 'System.DateTime' fails
                // here even though it is a member access in form.
                if (!string.Equals(root, _param, StringComparison.Ordinal))
                {
                    throw Failure(
                        "'" + root + "' is not the lambda parameter '" + _param +
                        "'; static, type and namespace member access (for example 'System.') is not supported",
                        start);
                }

                _i++;

                SkipWs();

                int nameStart = _i;

                string prop = ParseIdentifier("a property name");

                // The keyword set ignores case, so 'x.Limit' and 'x.TRUE' are rejected as well as
                // the lowercase forms.
                if (_rqlKeywords.Contains(prop))
                {
                    throw Failure("'" + prop + "' is a Realm query keyword and cannot be used as a property name",
                                  nameStart);
                }

                // Runs only when a property list was given; a keyword name never reaches this
                // check.
                if (_allowedProperties != null && !_allowedProperties.Contains(prop))
                {
                    throw Failure("'" + prop + "' is not a property of the queried model", nameStart);
                }

                SkipWs();

                // Whitespace was skipped first, so 'x.A .B' is also refused as a chain; at the end
                // of input nothing more is checked.
                if (!Eof)
                {
                    if (_s[_i] == '.')
                    {
                        throw Failure("member chains are not supported: '" + _param + "." + prop + ".'");
                    }

                    if (_s[_i] == '(')
                    {
                        throw Failure("method calls are not supported: '" + _param + "." + prop + "('");
                    }

                    if (_s[_i] == '[')
                    {
                        throw Failure("indexers are not supported: '" + _param + "." + prop + "['");
                    }
                }

                return prop;
            }

            /// <summary>
            /// Sets both renderings of the literal after an operator: strings and integers become
            /// placeholders, while keywords are written out in both forms.
            /// </summary>
            private void ParseLiteral(out string rql, out string inline)
            {
                SkipWs();

                if (Eof)
                {
                    throw Failure("expected a literal value after the comparison operator");
                }

                char c = _s[_i];

                if (c == '"')
                {
                    string s = ParseStringLiteral();

                    rql    = AddArgument(s);
                    inline = RenderStringInline(s, rql);

                    return;
                }

                // A '-' or a digit starts an integer; a '-' with no digits after it is rejected in
                // ParseIntegerLiteral.
                if (c == '-' || (c >= '0' && c <= '9'))
                {
                    long l = ParseIntegerLiteral();

                    rql    = AddArgument(l);
                    // The inline form uses the invariant culture, so no culture-specific signs or
                    // separators appear.
                    inline = l.ToString(CultureInfo.InvariantCulture);

                    return;
                }

                if (c == '\'')
                {
                    throw Failure("character literals are not supported; use a double quoted string");
                }

                // Anything that is not a quote, a digit, '-' or an identifier start, such as '('
                // or '$', is named by FailUnexpected.
                if (!IsIdentifierStart(c))
                {
                    throw FailUnexpected("where a literal value was expected");
                }

                int wordStart = _i;

                string word = ParseIdentifier("a literal value");

                // Keywords are matched case sensitively, so 'True' or 'NULL' fall through to the
                // error below.
                if (string.Equals(word, "true", StringComparison.Ordinal))
                {
                    rql    = "true";
                    inline = "true";

                    return;
                }

                if (string.Equals(word, "false", StringComparison.Ordinal))
                {
                    rql    = "false";
                    inline = "false";

                    return;
                }

                // A C# null becomes Realm's nil and adds no argument.
                if (string.Equals(word, "null", StringComparison.Ordinal))
                {
                    rql    = "nil";
                    inline = "nil";

                    return;
                }

                throw Failure(
                    "'" + word + "' is not a supported literal; only a double quoted string, a plain integer, " +
                    "true, false or null are allowed",
                    wordStart);
            }

            /// <summary>Reads a double quoted string literal, decoding the supported escape sequences.</summary>
            private string ParseStringLiteral()
            {
                // start stays on the opening quote, so most errors inside the literal point there.
                int start = _i;

                _i++; // opening quote

                var content = new StringBuilder();

                while (true)
                {
                    // Checked before each character, so content of exactly MaxLiteralLength
                    // characters is accepted and one more throws; each escape counts as the single
                    // character it decodes to.
                    if (content.Length > MaxLiteralLength)
                    {
                        throw Failure($"string literal is longer than {MaxLiteralLength} characters", start);
                    }

                    if (Eof)
                    {
                        throw Failure("unterminated string literal", start);
                    }

                    char c = _s[_i];

                    if (c == '"')
                    {
                        _i++;

                        break;
                    }

                    // A raw line break ends the literal with an error, but the escapes \n and \r
                    // still put those characters into the value.
                    if (c == '\n' || c == '\r')
                    {
                        throw Failure("a string literal may not span lines", start);
                    }

                    if (c == '\\')
                    {
                        _i++;

                        if (Eof)
                        {
                            throw Failure("unterminated escape sequence in string literal", start);
                        }

                        // Points back at the backslash, so an unsupported escape is reported where
                        // it starts.
                        int escapeStart = _i - 1;

                        char e = _s[_i];

                        _i++;

                        switch (e)
                        {
                            case '\\':
                                content.Append('\\');
                                break;
                            case '"':
                                content.Append('"');
                                break;
                            case '\'':
                                content.Append('\'');
                                break;
                            case '0':
                                content.Append('\0');
                                break;
                            case 'n':
                                content.Append('\n');
                                break;
                            case 'r':
                                content.Append('\r');
                                break;
                            case 't':
                                content.Append('\t');
                                break;
                            default:
                                throw Failure($"unsupported escape sequence '\\{e}' in string literal", escapeStart);
                        }

                        continue;
                    }

                    content.Append(c);

                    _i++;
                }

                return content.ToString();
            }

            /// <summary>Reads an optionally negative plain 64 bit integer literal.</summary>
            private long ParseIntegerLiteral()
            {
                int start = _i;

                if (_s[_i] == '-')
                {
                    _i++;
                }

                int digitsStart = _i;

                while (!Eof && _s[_i] >= '0' && _s[_i] <= '9')
                {
                    _i++;
                }

                // A '-' followed by a non-digit, as in 'x.A == -x', fails here.
                if (_i == digitsStart)
                {
                    throw Failure("expected digits in the numeric literal", start);
                }

                // A long holds at most 19 digits, so longer runs are cut off early; 19-digit
                // values above long.MaxValue still fail in TryParse below.
                if (_i - digitsStart > 19)
                {
                    throw Failure("the numeric literal has too many digits", start);
                }

                if (!Eof)
                {
                    char c = _s[_i];

                    // Rejects decimals, digit separators, suffixes such as 'L' and hex such as
                    // '0x1F', where the 'x' trips this check.
                    if (c == '.' || c == '_' || IsIdentifierStart(c))
                    {
                        throw Failure(
                            "only plain integer literals are supported (found '" + c + "' after the digits)",
                            start);
                    }
                }

                string text = _s.Substring(start, _i - start);

                // Only the sign and the digits scanned above reach TryParse;
                // '-9223372036854775808' parses, while '9223372036854775808' fails.
                if (!long.TryParse(
                        text,
                        NumberStyles.AllowLeadingSign,
                        CultureInfo.InvariantCulture,
                        out long l))
                {
                    throw Failure("'" + text + "' is not a valid 64 bit integer", start);
                }

                return l;
            }

            /// <summary>
            /// Adds one operand to both builders using the level's delimiter; wrapAndChains is true
            /// only at the OR level.
            /// </summary>
            private static void AppendOperand(
                StringBuilder rql,
                StringBuilder inline,
                Frag          frag,
                string        delim,
                bool          wrapAndChains)
            {
                bool wrap = wrapAndChains && frag.IsBareAndChain;

                rql.AppendDelimited(wrap ? ("(" + frag.Rql + ")") : frag.Rql, delim);

                inline.AppendDelimited(wrap ? ("(" + frag.Inline + ")") : frag.Inline, delim);
            }

            /// <summary>Registers a string argument and returns its $N placeholder.</summary>
            private string AddArgument(string value)
            {
                // The index is taken before the add, so arguments are numbered $0, $1 and so on in
                // order of appearance, with strings and integers sharing one sequence.
                string placeholder = "$" + _args.Count.ToString(CultureInfo.InvariantCulture);

                // Relies on QueryArgument's implicit conversion from string; _values gets the same
                // value, so the two arrays line up.
                _args.Add(value);

                _values.Add(value);

                return placeholder;
            }

            /// <summary>Registers an integer argument and returns its $N placeholder.</summary>
            private string AddArgument(long value)
            {
                string placeholder = "$" + _args.Count.ToString(CultureInfo.InvariantCulture);

                _args.Add(value);

                _values.Add(value);

                return placeholder;
            }

            /// <summary>
            /// Renders a string value inline, in single quotes or, if it holds a single quote, in double quotes.
            /// Falls back to the placeholder when the value holds backslashes, control characters or both quote kinds.
            /// </summary>
            private static string RenderStringInline(string value, string placeholder)
            {
                bool hasSingle = false;
                bool hasDouble = false;
                bool hasNeedsEscape = false;

                for (int i = 0; i < value.Length; i++)
                {
                    char c = value[i];

                    if (c == '\'')
                    {
                        hasSingle = true;
                    }
                    else if (c == '"')
                    {
                        hasDouble = true;
                    }
                    else if (c == '\\' || c < ' ')
                    {
                        hasNeedsEscape = true;
                    }
                }

                // Such values keep their $N even in the inline form; for example, a value holding
                // a tab, a backslash, or both quote kinds.
                if (hasNeedsEscape || (hasSingle && hasDouble))
                {
                    return placeholder;
                }

                // it's is wrapped as "it's", and abc as 'abc'; no escaping is ever added to the
                // inline form.
                return hasSingle ? ("\"" + value + "\"") : ("'" + value + "'");
            }

            #region Lexems

            private bool Eof => _i >= _s.Length;

            /// <summary>
            /// Skips only space, tab, CR and LF; other Unicode whitespace counts as an unexpected
            /// character.
            /// </summary>
            private void SkipWs()
            {
                while (_i < _s.Length)
                {
                    char c = _s[_i];

                    if (c != ' ' && c != '\t' && c != '\r' && c != '\n')
                    {
                        break;
                    }

                    _i++;
                }
            }

            /// <summary>
            /// Skips whitespace as a side effect but never consumes the operator; callers advance
            /// _i themselves.
            /// </summary>
            private bool PeekOp(string op)
            {
                SkipWs();

                return _i + op.Length <= _s.Length &&
                       string.CompareOrdinal(_s, _i, op, 0, op.Length) == 0;
            }

            /// <summary>
            /// Matches at the cursor without skipping whitespace; on failure the message quotes up
            /// to 12 characters of what was found.
            /// </summary>
            private void Expect(string token)
            {
                if (_i + token.Length <= _s.Length && string.CompareOrdinal(_s, _i, token, 0, token.Length) == 0)
                {
                    _i += token.Length;

                    return;
                }

                throw Failure("expected '" + token + "' but found '" + Describe() + "'");
            }

            /// <summary>
            /// ASCII letters and underscore only, so identifiers with non-ASCII letters are
            /// refused.
            /// </summary>
            private static bool IsIdentifierStart(char c) => c >= 'A' && c <= 'Z' || c >= 'a' && c <= 'z' || c == '_';

            private static bool IsIdentifierPart(char c) => IsIdentifierStart(c) || c >= '0' && c <= '9';

            private string ParseIdentifier(string what)
            {
                if (Eof)
                {
                    throw Failure("expected " + what);
                }

                if (!IsIdentifierStart(_s[_i]))
                {
                    throw FailUnexpected("where " + what + " was expected");
                }

                int start = _i;

                _i++;

                while (!Eof && IsIdentifierPart(_s[_i]))
                {
                    _i++;
                }

                int length = _i - start;

                // The whole run is read before the check, so the error offset is the identifier's
                // start, not its 65th character.
                if (length > MaxIdentifierLength)
                {
                    throw Failure($"{what} is longer than {MaxIdentifierLength} characters", start);
                }

                return _s.Substring(start, length);
            }

            private string Describe()
            {
                if (Eof)
                {
                    return "<end of expression>";
                }

                // At most 12 characters, with CR and LF shown as \r and \n so the message stays on
                // one line.
                int take = Math.Min(12, _s.Length - _i);

                return _s.Substring(_i, take).Replace("\r", "\\r").Replace("\n", "\\n");
            }

            /// <summary>
            /// A negative offset means the current cursor; callers pass an explicit start to point
            /// at the beginning of a token.
            /// </summary>
            private LegacyWhereException Failure(string message, int offset = -1)
            {
                return new LegacyWhereException(message, _s, offset < 0 ? _i : offset);
            }

            /// <summary>Names the construct at the cursor before reporting it as unexpected.</summary>
            private LegacyWhereException FailUnexpected(string context)
            {
                if (Eof)
                {
                    return Failure("unexpected end of expression " + context);
                }

                // Common C# syntax outside the subset gets a specific message; the default case
                // quotes the text at the cursor.
                switch (_s[_i])
                {
                    case ';':
                        return Failure("statement separators (';') are not supported " + context);
                    case '{':
                    case '}':
                        return Failure("blocks and object initializers are not supported " + context);
                    case '[':
                        return Failure("indexers and attributes are not supported " + context);
                    case ',':
                        return Failure("argument lists are not supported " + context);
                    case '<':
                    case '>':
                        return Failure("generics and relational operators are not supported " + context);
                    case ':':
                    case '?':
                        return Failure("conditional and null coalescing operators are not supported " + context);
                    case '%':
                    case '*':
                    case '+':
                    case '/':
                        return Failure("arithmetic operators are not supported " + context);
                    case '!':
                        return Failure("'!' is only supported as part of '!=' " + context);
                    case '=':
                        return Failure("'=' is only supported as part of '==' or '!=' " + context);
                    case '&':
                    case '|':
                        return Failure(
                            $"'{_s[_i]}' must be doubled ('{_s[_i]}{_s[_i]}') {context}");
                    case '(':
                        return Failure("method calls and casts are not supported " + context);
                    case '$':
                    case '@':
                        return Failure("verbatim and interpolated identifiers are not supported " + context);
                    default:
                        return Failure("unexpected '" + Describe() + "' " + context);
                }
            }

            #endregion

            /// <summary>
            /// Carries one parsed piece in both renderings; the fields are set when the piece is
            /// built and are not changed after it is returned.
            /// </summary>
            private sealed class Frag
            {
                internal string Rql;

                internal string Inline;

                /// <summary>True for an unparenthesized run of &amp;&amp;; only these get parentheses under ||.</summary>
                internal bool IsBareAndChain;
            }
        }

        #endregion
    }
}
