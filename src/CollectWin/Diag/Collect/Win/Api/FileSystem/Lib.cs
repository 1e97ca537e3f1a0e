using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using Diag.Database.Models.Win;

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

		/// <summary>
		/// Opens Explorer on a folder, or on a file's folder with the file selected. With the Native
		/// view, a 32-bit process on 64-bit Windows reaches System32 through Sysnative.
		/// </summary>
		public static void ShowInExplorer(string path, OsRedirection osRedirection)
		{
			if ((osRedirection & OsRedirection.Native) != 0 && Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
			{
				var sysDir = Environment.SystemDirectory.TrimEnd(Path.DirectorySeparatorChar);
				if (path.StartsWith(sysDir, StringComparison.OrdinalIgnoreCase))
					path = Path.Combine(Path.GetDirectoryName(sysDir), "Sysnative") + path.Substring(sysDir.Length);
			}

			var arguments = File.Exists(path) ? $"/select,\"{path}\"" : $"\"{path}\"";
			using (Process.Start(new ProcessStartInfo("explorer.exe", arguments) { UseShellExecute = true })) { }
		}
			/// <summary>
		/// True when the file exists; with disableWow64 a 32-bit process looks past WOW64 file
		/// system redirection (System32 is the native one).
		/// </summary>
		public static bool IsFileExist(string path, bool disableWow64)
		{
			using (new DisableWow64(disableWow64))
				return File.Exists(path);
		}

		/// <summary>
		/// True when the directory exists; disableWow64 as for <see cref="IsFileExist"/>.
		/// </summary>
		public static bool IsDirectoryExist(string path, bool disableWow64)
		{
			using (new DisableWow64(disableWow64))
				return Directory.Exists(path);
		}

		/// <summary>
		/// The version resource of a file, or null when the file carries none.
		/// </summary>
		public static VersionInfo GetVersionInfo(string path, bool disableWow64)
		{
			using (new DisableWow64(disableWow64))
			{
				var info = FileVersionInfo.GetVersionInfo(path);
				if (info.FileVersion == null) return null;
				return new VersionInfo { FileVersion = info.FileVersion };
			}
		}

		/// <summary>
		/// Version strings read from a file's version resource.
		/// </summary>
		public class VersionInfo
		{
			public string FileVersion { get; set; }
		}
	}
}
