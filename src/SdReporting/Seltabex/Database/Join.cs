using System;
using System.Globalization;

namespace Seltabex.Database
{
	/// <summary>
	/// Links Type to a record already loaded for WithType: WithType.WithPropertyName supplies the
	/// value matched against Type.PropertyName, or used as Type's primary key.
	/// </summary>
	public sealed class Join
	{
		#region --- Properties ---
		public bool IsPrimaryKey { get; set; }
		public Type Type { get; set; }
		public string PropertyName { get; set; }
		public Type WithType { get; set; }
		public string WithPropertyName { get; set; }
		#endregion

		#region --- Methods ---
		/// <summary>
		/// Create a <see cref="string"/> where <see cref="PropertyName"/> is equal to <paramref name="equalTo"/>
		/// </summary>
		/// <param name="equalTo">The value in which the equality comparison will be done against.</param>
		/// <returns>A filtering <see cref="string"/> in the form: <c>p => p.PropertyName == equalTo</c></returns>
		public string CreateWhere(object equalTo)
		{
			if (equalTo is string text)
				return string.Format("p => p.{0} == \"{1}\"", PropertyName, Escape(text));
			// Non-strings are formatted with the invariant culture, so decimals and dates do not
			// depend on the current culture; null is written as the null literal.
			return string.Format(CultureInfo.InvariantCulture, "p => p.{0} == {1}", PropertyName, equalTo ?? "null");
		}

		/// <summary>
		/// Create a <see cref="string"/> where <see cref="PropertyName"/> is equal to <paramref name="equalTo"/>
		/// </summary>
		/// <param name="equalTo">The value in which the equality comparison will be done against.</param>
		/// <returns>A filtering <see cref="string"/> in the form: <c>PropertyName == equalTo</c></returns>
		public string CreateFilter(object equalTo)
		{
			if (equalTo is string text)
				return string.Format("{0} == \"{1}\"", PropertyName, Escape(text));
			return string.Format(CultureInfo.InvariantCulture, "{0} == {1}", PropertyName, equalTo ?? "null");
		}

		/// <summary>
		/// Backslashes are doubled first, so the backslashes added for quotes are not doubled
		/// again: a"b becomes a\"b.
		/// </summary>
		private static string Escape(string value)
		{
			return value.Replace("\\", "\\\\").Replace("\"", "\\\"");
		}
		#endregion
	}
}
