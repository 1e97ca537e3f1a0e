/*
 * Reads ETW GUID entries from a control file whose directory is looked up by name in the user's
 * SdMaps and whose file name is fixed per instance. GetEtwGuids resolves the directory,
 * GetEtwGuidsFromCtlFile reads all lines, and each non-blank line is parsed into an EtwGuid, with
 * lines that fail to parse logged and dropped.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Diag.Collect.Win.Api.Registry;
using Diag.Collect.Win.Lib;
using Diag.Lib;

namespace Diag.Collect.Products.Win.Lib
{
    public class CtlFile
    {
        public string LookupName { get; set; }
        public string Filename { get; set; }

        public CtlFile(string lookupName, string filename)
        {
            LookupName = lookupName;
            Filename = filename;
        }

        /// <summary>
        /// Returns null when the lookup name has no mapped directory or anything throws, but an
        /// empty list when the directory is mapped and the file is absent, so callers can tell
        /// these two cases apart.
        /// </summary>
        internal List<EtwGuid> GetEtwGuids(UserData userData)
        {
            try
            {
                string path = userData.SdMaps.Find(LookupName);
                if (path.IsNullOrEmpty()) return null;

                return GetEtwGuidsFromCtlFile(Path.Combine(path, Filename));
            }
            catch (Exception exception)
            {
                LogFile.Current.Write(exception);

                return null;
            }
        }

        internal static List<EtwGuid> GetEtwGuidsFromCtlFile(string ctlFile)
        {
            if (!File.Exists(ctlFile)) return new List<EtwGuid>();

            return GetEtwGuids(File.ReadAllLines(ctlFile));
        }

        private static List<EtwGuid> GetEtwGuids(string[] lines)
        {
            List<EtwGuid> list = new List<EtwGuid>();

            foreach (string line in lines)
            {
                // Lines that are empty or hold only whitespace are skipped before parsing.
                if (line.Trim().IsNullOrEmpty()) continue;

                EtwGuid etwGuid = CreateEtwGuid(line);
                if (etwGuid != null) list.Add(etwGuid);
            }

            return list;
        }

        private static EtwGuid CreateEtwGuid(string line)
        {
            try
            {
                // BisectAt splits the line at a space; the returned part is kept as traceFlag and
                // the out part as guid, and both are trimmed, so a line that throws here yields
                // null and is left out of the list.
                string traceFlag = line.BisectAt(' ', false, out string guid);

                return new EtwGuid(true, guid.Trim(), traceFlag.Trim());
            }
            catch (Exception exception)
            {
                LogFile.Current.Write(exception, $"line: ${line}");

                return null;
            }
        }
    }
}
