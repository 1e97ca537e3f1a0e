using System.Collections.Generic;
using System.Text;

namespace Diag.Collect.Win.Api.FileSystem
{
	/// <summary>
	/// Command-line helpers for the file-system layer.
	/// </summary>
	public static class Lib
	{
		/// <summary>
		/// Splits a command line into its arguments with the quotes removed, as Windows programs
		/// parse their argv: white space separates arguments outside quotes, 2n backslashes before a
		/// quote give n backslashes, 2n+1 give n and a literal quote, other backslashes stay.
		/// </summary>
		public static string[] UnquoteCommandLine(string commandLine)
		{
			var args = new List<string>();
			if (string.IsNullOrEmpty(commandLine)) return args.ToArray();

			var current = new StringBuilder();
			var inQuotes = false;
			var hasArg = false;
			for (var i = 0; i < commandLine.Length; i++)
			{
				var c = commandLine[i];
				if (c == '\\')
				{
					var slashes = 0;
					while (i < commandLine.Length && commandLine[i] == '\\') { slashes++; i++; }
					if (i < commandLine.Length && commandLine[i] == '"')
					{
						current.Append('\\', slashes / 2);
						if (slashes % 2 == 1) current.Append('"');
						else i--; // the quote toggles quoting on the next pass
					}
					else
					{
						current.Append('\\', slashes);
						i--;
					}
					hasArg = true;
				}
				else if (c == '"')
				{
					// "" inside quotes is a literal quote
					if (inQuotes && i + 1 < commandLine.Length && commandLine[i + 1] == '"') { current.Append('"'); i++; }
					else inQuotes = !inQuotes;
					hasArg = true;
				}
				else if ((c == ' ' || c == '\t') && !inQuotes)
				{
					if (hasArg) args.Add(current.ToString());
					current.Clear();
					hasArg = false;
				}
				else
				{
					current.Append(c);
					hasArg = true;
				}
			}

			if (hasArg) args.Add(current.ToString());
			return args.ToArray();
		}
	}
}
