namespace Diag.Collect.Win.Api.FileSystem
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text;

    /// <summary>
    /// Provide file path functions.
    /// </summary>
    public static class FilePath
    {
        /// <summary>
        /// Retrieve the argument in a path.
        /// </summary>
        /// <param name="path">path</param>
        /// <returns>argument.</returns>
        public static string PathGetArgs(string path)
        {
            IntPtr buffer = Marshal.StringToHGlobalAuto(path);
            try
            {
                return Marshal.PtrToStringAuto(NativePathGetArgs(buffer));
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        [DllImport(@"Shlwapi.dll", EntryPoint = "PathGetArgs", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr NativePathGetArgs(IntPtr path);

        /// <summary>
        /// Remove argument from path.
        /// </summary>
        /// <param name="path">path</param>
        [DllImport(@"Shlwapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern void PathRemoveArgs([In][Out] StringBuilder path);

        /// <summary>
        /// Remove all quotes and spaces in file path.
        /// </summary>
        /// <param name="path">path.</param>
        [DllImport(@"Shlwapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern void PathUnquoteSpaces([In][Out] StringBuilder path);

        /// <summary>
        /// Split file path and arguments.
        /// </summary>
        /// <param name="CmdLine">command line</param>
        /// <param name="FilePath">file path</param>
        /// <param name="Args">file arguments</param>
        /// <returns>True on success.</returns>
        public static bool SplitFileCmdLine(string CmdLine, out string FilePath, out string Args)
        {
            // Both outputs start empty, so an empty or null command line yields an empty path and
            // arguments and still reports success.
            FilePath = string.Empty;
            Args = string.Empty;
            if (string.IsNullOrEmpty(CmdLine))
            {
                return true;
            }

            string sep = " ";
            int startIndex = 0;
            // A leading quote means the path may hold spaces, so the path ends at the closing
            // quote rather than the first space.
            if (CmdLine.StartsWith("\""))
            {
                sep = "\"";
                startIndex = 1;
            }

            // For a quoted line the search starts after the opening quote; for "\"C:\\a b\\x.exe\"
            // -v" the closing quote is at 11.
            int endIndex = CmdLine.IndexOf(sep, startIndex);
            if (endIndex == -1)
            {
                // No separator found: the whole line is the path, including an unclosed leading
                // quote, which is removed further down.
                FilePath = CmdLine;
            }
            else
            {
                // The substring keeps the opening quote, stripped below; the separator character
                // itself belongs to neither part.
                FilePath = CmdLine.Substring(0, endIndex);
                // A separator as the last character leaves the arguments empty instead of reading
                // past the end.
                if ((endIndex + 1) < CmdLine.Length)
                {
                    // Only the single separator is skipped, so in a quoted line a space after the
                    // closing quote stays at the start of the arguments.
                    Args = CmdLine.Substring(endIndex + 1);
                }
            }

            // Every quote in the path is removed, not just the outer pair, for example "C:\\a
            // b\\x.exe" with no quotes left.
            if (sep.Equals("\""))
            {
                FilePath = FilePath.Replace("\"", string.Empty);
            }

            return true;
        }

        /// <summary>
        /// Remove all quotes and spaces in file path.
        /// </summary>
        /// <param name="filePath">file path</param>
        /// <returns>new path.</returns>
        public static string UnquoteSpaces(string filePath)
        {
            // Shlwapi edits the buffer in place, so the path is copied into a StringBuilder it may
            // modify.
            var builder = new StringBuilder(filePath);
            PathUnquoteSpaces(builder);
            return string.Copy(builder.ToString());
        }

        /// <summary>
        /// Sanitize a file path for all platforms.
        /// </summary>
        /// <param name="input">The input path.</param>
        /// <param name="quoteForCommandLine">true to quote the path for command line usage.</param>
        /// <returns>sanitized path</returns>
        /// <exception cref="ArgumentException">Path cannot be null or empty.</exception>
        public static string SanitizePath(string input, bool quoteForCommandLine = false)
        {
            // Whitespace-only input is refused as well, because trimming would leave nothing to
            // resolve.
            if (string.IsNullOrWhiteSpace(input))
            {
                throw new ArgumentException("Path cannot be null or empty", nameof(input));
            }

            // Normalize wrapping quotes and remove line breaks
            string cleaned = input.Trim().Trim('\"')
                .Replace("\r", string.Empty)
                .Replace("\n", string.Empty);

            // Normalize all slashes
            cleaned = cleaned.Replace('/', Path.DirectorySeparatorChar)
                             .Replace('\\', Path.DirectorySeparatorChar);

            // Validate invalid characters
            foreach (char c in Path.GetInvalidPathChars())
            {
                // The check runs before GetFullPath so the error names the offending character
                // instead of a generic failure.
                if (cleaned.Contains(c.ToString()))
                {
                    throw new ArgumentException($"Path contains invalid character: {c}", nameof(input));
                }
            }

            // Normalize the path
            cleaned = Path.GetFullPath(cleaned);

            // Optionally wrap in quotes for cmd.exe
            if (quoteForCommandLine)
            {
                // The quotes are added after GetFullPath; quoting earlier would feed them into
                // path resolution.
                cleaned = "\"" + cleaned + "\"";
            }

            return cleaned;
        }
    }
}
