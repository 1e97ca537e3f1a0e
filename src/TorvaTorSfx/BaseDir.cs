/*
 * Turns a requested base directory into a usable one: the path comes back only if it already
 * exists or could be created, otherwise an empty string.
 */
using System;
using System.IO;

namespace Diag
{
    public class BaseDir
    {
        public static string Create(string baseDir)
        {
            var result = string.Empty;

            if (!string.IsNullOrEmpty(baseDir) && IsDirExists(baseDir))
                result = baseDir;

            return result;
        }


        /// <summary>
        /// Any exception from the check or the create, such as a bad path or denied access, becomes
        /// false.
        /// </summary>
        public static bool IsDirExists(string dir)
        {
            try
            {
                if (Directory.Exists(dir))
                    return true;

                Directory.CreateDirectory(dir);

                return Directory.Exists(dir);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
