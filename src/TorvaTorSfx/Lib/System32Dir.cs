/*
 * Rewrites paths between the system directory and its Sysnative alias, in both directions.
 */
using System;
using System.IO;

namespace Diag.Lib {
    public class System32Dir {
        /// <summary>
        /// Only paths under Environment.SystemDirectory change. With C:\Windows\System32,
        /// "C:\Windows\System32\drivers\x.sys" becomes "C:\Windows\Sysnative\drivers\x.sys". The
        /// appended separator stops a sibling such as "System32x" from matching. All other paths
        /// come back unchanged.
        /// </summary>
        public static string UpdateToSysnative(string path) {
            if (string.IsNullOrEmpty(path)) return path;

            var systemDirectory = Environment.SystemDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            if (string.IsNullOrEmpty(systemDirectory)) return path;
            if (!path.StartsWith(systemDirectory, StringComparison.OrdinalIgnoreCase)) return path;

            var systemDirectoryParent = Path.GetDirectoryName(Environment.SystemDirectory);
            if (string.IsNullOrEmpty(systemDirectoryParent)) return path;

            var sysnativeParent = Path.Combine(systemDirectoryParent, "Sysnative").TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return sysnativeParent + path.Substring(systemDirectory.Length);
        }

        public static string UpdateFromSysnative(string path) {
            if (string.IsNullOrEmpty(path)) return path;
            if (path.IndexOf(@"\Sysnative\", StringComparison.OrdinalIgnoreCase) == -1) return path;

            // The whole path is lower-cased, not just the replaced segment.
            // "C:\Windows\Sysnative\A.dll" returns "c:\windows\system32\a.dll".
            return path.ToLower().Replace(@"\sysnative\", @"\system32\");
        }
    }
}
