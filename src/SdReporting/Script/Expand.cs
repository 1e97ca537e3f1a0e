/*
 * Expands path templates. Text between a pair of delimiters is an id that the subclass resolves
 * through GetValue, and a \**\ segment turns the path into a search over matching directories.
 * From picks one of three routes: it returns the value unchanged when it holds no delimiter, and
 * it may yield null when an id cannot be resolved. Because From is an iterator, it does no work,
 * including directory searches, until the caller enumerates it.
 */
using Diag.Lib;
using System;
using System.Collections.Generic;
using System.IO;

namespace Diag.Script
{
    public abstract class Expand
    {
        abstract protected string GetValue(string id);

        /// <summary>
        /// This is the number of trailing path segments that RemoveDirs strips from a resolved
        /// value; 0 leaves values as they are.
        /// </summary>
        public int RemoveLastDirs
        {
            get;
            set;
        }

        virtual protected char Delimiter => '%';

        public IEnumerable<string> From(string value)
        {
            // The \**\ check comes first, so a wildcard path is handled by WildCardPath, where
            // only the part before \**\ is expanded.
            if (value.Contains(@"\**\"))
            {
                foreach (var sdPath in WildCardPath(value))
                {
                    yield return sdPath;
                }
            }
            else if (!value.Contains(Delimiter.ToString()))
            {
                yield return value;
            }
            else
            {
                yield return ExpandStr(value);
            }
        }

        private string ExpandStr(string value)
        {
            while (value.Contains(Delimiter.ToString()))
            {
                // Each pass replaces one delimited id. For example, "%Root%\logs" with Root mapped
                // to "C:\app" splits into left "", id "Root" and right "\logs", giving
                // "C:\app\logs".
                var left = value.BisectAt(Delimiter, false, out string after);

                var id = after.BisectAt(Delimiter, false, out string right);
                var osVarValue = GetValue(id);
                // An unresolved id abandons the whole value rather than leaving the id in place.
                if (osVarValue == null)
                {
                    return null;
                }

                // Trim runs after every substitution, so leading and trailing spaces from the
                // template or the mapped value are dropped.
                value = (left + osVarValue + right).Trim();
            }

            return value;
        }

        protected string RemoveDirs(string osVarValue)
        {
            var removedDirs = osVarValue;

            // Each pass drops the last segment; for example, "C:\a\b\c" with RemoveLastDirs 2
            // becomes "C:\a".
            for (var i = 0; i < RemoveLastDirs; ++i)
            {
                removedDirs = Path.GetDirectoryName(removedDirs);
            }

            return removedDirs;
        }

        private IEnumerable<string> WildCardPath(string path)
        {
            // The path is split at the \**\ marker, and the part after it is later appended under
            // each matching directory.
            var (firstPath, secondPath) = path.BisectAt(@"\**\", false);
            var wildCard = string.Empty;
            // A * or ? in the first part makes its last segment the search pattern and its parent
            // the search root. For example, "C:\app\Log*\**\x" searches "C:\app" for "Log*".
            if (firstPath.Contains("*") || firstPath.Contains("?"))
            {
                wildCard = Path.GetFileName(firstPath);
                firstPath = Path.GetDirectoryName(firstPath);
            }
            if (firstPath != null)
            {
                if (firstPath.Contains(Delimiter.ToString()))
                {
                    firstPath = ExpandStr(firstPath);
                    if (firstPath == null)
                    {
                        // An unknown id leaves nothing to search; the null tells the caller, as
                        // for a path without \**\.
                        yield return null;
                        yield break;
                    }
                }
            }

            // With no SearchOption given, only the immediate subdirectories of the root are
            // searched.
            var dirs = Directory.EnumerateDirectories(firstPath, wildCard);

            foreach (var dir in dirs)
            {
                if (Directory.Exists(dir))
                {
                    var chkPath = Path.Combine(dir, secondPath);
                    // When the combined path does not exist, the matching directory itself is
                    // yielded first, and the combined path is yielded in every case. For example,
                    // for C:\app\Log1 with suffix x, the caller gets C:\app\Log1 and then
                    // C:\app\Log1\x.
                    if (!Directory.Exists(chkPath))
                    {
                        yield return dir;
                    }
                    yield return chkPath;
                }
            }
        }
    }
}
