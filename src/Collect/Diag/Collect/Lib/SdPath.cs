using System;
using System.IO;

namespace Diag.Collect.Lib
{
    /// <summary>Path text as other programs and the registry hand it over, made usable.</summary>
    public static class SdPath
    {
        /// <summary>
        /// A path as found in a service's image path or a module list, made a plain file path:
        /// surrounding blanks and quotes go, the \??\ and \\?\ prefixes go, \SystemRoot\ and a
        /// leading System32\ point into the Windows folder, and %VARIABLES% are expanded.
        /// Null gives an empty string.
        /// </summary>
        public static string CleanPath(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
                return string.Empty;

            var result = path.Trim().Trim('"').Trim();

            if (result.StartsWith(@"\??\", StringComparison.Ordinal) || result.StartsWith(@"\\?\", StringComparison.Ordinal))
                result = result.Substring(4);

            var windows = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
            if (result.StartsWith(@"\SystemRoot\", StringComparison.OrdinalIgnoreCase))
                result = Path.Combine(windows, result.Substring(@"\SystemRoot\".Length));
            else if (result.StartsWith(@"System32\", StringComparison.OrdinalIgnoreCase))
                result = Path.Combine(windows, result);

            return Environment.ExpandEnvironmentVariables(result);
        }

        /// <summary>
        /// Turns the separators of a path written with backslashes into '/' (toUnix) or the other
        /// way round.
        /// </summary>
        public static string ConvertDirectorySeparatorChar(string path, bool toUnix = true)
        {
            if (path == null)
                return null;
            return toUnix ? path.Replace('\\', '/') : path.Replace('/', '\\');
        }
    }
}
