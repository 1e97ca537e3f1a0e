using System;
using System.IO;

namespace Diag.Lib
{
    /// <summary>
    /// Handles 32 bit processes on 64 bits windows machines for the SYSNATIVE folder
    ///
    //  A 32bit process needs to use an alias for the native System folder.
    //  On a 64 bit OS with a 32 bit app, the %windir%\system32 directory tree is diverted
    //  to %windir%\SysWOW64 so the real %windir%\system32 directory is not accessable via
    //  that full path see http://msdn.microsoft.com/en-us/library/aa384187(VS.85).aspx
    //
    /// We need to be able to update any pathfile to point to the real target location
    /// </summary>
    public class System32Dir
    {
        /// <summary>
        /// Maps a path under the system directory to the same path under the Sysnative alias so a
        /// 32-bit process reaches the native folder. Example: with a system directory of
        /// C:\Windows\System32, C:\Windows\System32\x.dll becomes C:\Windows\Sysnative\x.dll. Any
        /// other path is returned unchanged.
        /// </summary>
        public static string UpdateToSysnative(string path)
        {
            if (string.IsNullOrEmpty(path)) return path;
            // The trailing separator is added so that a sibling folder whose name merely starts
            // with the system folder's name does not match the prefix test.
            var sysdir = string.Format("{0}{1}", Environment.SystemDirectory.TrimEnd(System.IO.Path.DirectorySeparatorChar), System.IO.Path.DirectorySeparatorChar);
            if(string.IsNullOrEmpty(sysdir)) return path;
            if(!path.StartsWith(sysdir, StringComparison.OrdinalIgnoreCase)) return path;

            // The Windows folder is taken as the parent of the system directory, so Sysnative is
            // placed beside System32.
            var windir = Path.GetDirectoryName(Environment.SystemDirectory);
            if(string.IsNullOrEmpty(windir)) return path;
            var sysnativename = Path.Combine(windir, "Sysnative").TrimEnd(System.IO.Path.DirectorySeparatorChar);

            return string.Format("{0}{1}", sysnativename, System.IO.Path.DirectorySeparatorChar) + path.Substring(sysdir.Length);
        }

        /// <summary>
        /// Reverses the mapping only for paths that contain a \Sysnative\ segment. The whole result
        /// is lowercased, not just the folder name.
        /// </summary>
        public static string UpdateFromSysnative(string path)
        {
            if (string.IsNullOrEmpty(path)) return path;
            if (path.IndexOf("\\Sysnative\\", StringComparison.OrdinalIgnoreCase) == -1) return path;
            return path.ToLower().Replace("\\sysnative\\", "\\system32\\");
        }
    }
}
