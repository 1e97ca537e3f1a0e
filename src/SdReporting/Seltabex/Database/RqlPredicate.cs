using System.Collections.Generic;
using Realms;

namespace Seltabex.Database
{
	/// <summary>
	/// One translation unit: text body (after the leading "p => ") + a flat argument list.
	/// Array payloads are kept verbatim in <see cref="Values"/> so that <see cref="InlineText"/>
	/// can render false-count diagnostic copies with values substituted as inline literals.
	/// </summary>
	public sealed class RqlPredicate
	{
		/// <summary>
		/// Query body without the "p =&gt; " prefix; Arguments hold the values it refers to.
		/// </summary>
		public string Text { get; }
		public QueryArgument[] Arguments { get; }
		public IReadOnlyList<object?> Values { get; }
		/// <summary>
		/// Copy with values written inline, for logs only.
		/// </summary>
		public string InlineText { get; }
		internal RqlPredicate(string text, string inlineText, QueryArgument[] arguments, object?[] values)
		{
			Text = text;
			InlineText = inlineText;
			Arguments = arguments;
			Values = values;
		}
	}
}
