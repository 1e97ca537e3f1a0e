using System;

namespace Seltabex.Database
{
	/// <summary>
	/// Thrown when a legacy <c>Where</c> string cannot be translated into Realm Query Language.
	/// The receiver / configuration is corrected and the report rerun; results are never degraded.
	/// </summary>
	public sealed class LegacyWhereException : Exception
	{
		public string? Where { get; }
		public int Offset { get; }
		/// <summary>
		/// Offset is the position in Where where translation failed.
		/// </summary>
		public LegacyWhereException(string message, string? where, int offset)
			: base(string.Format("Cannot translate legacy Where clause: {0} (at offset {1}) in {2}", message, offset, Preview(where))) { Where = where; Offset = offset; }
		private static string Preview(string? where)
		{
			if (where == null) return "<null>";
			// Long clauses are cut to 200 characters, and line breaks are escaped so the message
			// stays on one line.
			var preview = where.Length <= 200 ? where : where.Substring(0, 200) + "...";
			return "[" + preview.Replace("\r", "\\r").Replace("\n", "\\n") + "]";
		}
	}
}
