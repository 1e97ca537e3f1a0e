using System;
using System.IO;
using Diag.Database.Models.Sep;
using Diag.Lib;
using Diag.Script;

namespace Diag.Collect.Products.Win.Sep.Agent.Collect.DefEngineVersions
{
    /// <summary>
    /// Finds a file inside the current definition set folder named in the definition root's
    /// definfo.dat.
    /// </summary>
    internal class DefDir : DefEngFile
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DefDir"/> class.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <param name="path">The path.</param>
        public DefDir(string filename, string path)
            : base(filename, path)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DefDir"/> class.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <param name="path">The path.</param>
        /// <param name="clientTypes">The client types.</param>
        public DefDir(string filename, string path, SepAgentConfig.Enums.ClientType clientTypes)
            : base(filename, path, clientTypes)
        {
        }

        /// <summary>
        /// Determines whether [is valid path] [the specified database write].
        /// </summary>
        /// <param name="dbWrite">The database write.</param>
        /// <param name="path">The path.</param>
        /// <returns></returns>
        protected override bool IsValidPath(DbWriteCmd dbWrite, out string path)
        {
            // A read or parse error is logged and reported as an invalid path, so the file is
            // skipped instead of failing the whole list.
            try
            {
                // When the root lookup fails, path keeps the value TryDefinitionRootPath assigned.
                if (!TryDefinitionRootPath(dbWrite.UserData, out path))
                    return false;

                // definfo.dat sits in the definition root folder for this set, for example
                // Definitions\SDSDefs\definfo.dat.
                string definfo = System.IO.Path.Combine(path, "definfo.dat");
                if (!File.Exists(definfo))
                    return false;

                // Only the first line starting with "CurDefs" is used; any later lines are
                // ignored.
                foreach (string line in File.ReadAllLines(definfo))
                {
                    // StartsWith with no comparison argument is case sensitive and uses the
                    // current culture.
                    if (!line.StartsWith("CurDefs")) continue;
                    string[] strs = line.Split('=');
                    // A line containing more than one '=' is rejected. A line with no '=' passes
                    // this check and then throws on strs[1], which the catch logs.
                    if (strs.Length > 2) return false;
                    // strs[1] is not trimmed here, unlike in GetCurDefs, so any spaces around the
                    // value become part of the folder name.
                    path = System.IO.Path.Combine(path, strs[1]);
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                ex.LogDatabase(dbWrite, new ObjectName(), Diag.Database.Models.DalreLin.SdCmdLog.Enums.LogType.Error);
                path = string.Empty;
                return false;
            }
        }

        /// <summary>
        /// Gets the cur defs.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns></returns>
        internal static string GetCurDefs(string path)
        {
            // Returns null when the file is missing, no CurDefs line exists, or the line does not
            // split into exactly two parts.
            string definfo = System.IO.Path.Combine(path, "definfo.dat");
            if (!File.Exists(definfo))
                return null;

            foreach (string line in File.ReadAllLines(definfo))
            {
                if (!line.StartsWith("CurDefs")) continue;
                string[] strs = line.Split('=');
                // Only the first CurDefs line decides the result, even when it is malformed.
                return strs.Length == 2 ? strs[1].Trim() : null;
            }
            return null;
        }
    }
}
