/*
 * Finds the dump folders set for the listed executables under the Windows Error Reporting
 * LocalDumps registry key. During OnRunInit, after the base initialization, it adds a "*dmp" file
 * search for each distinct folder to the inherited Files list. Folders are deduplicated
 * case-insensitively through _paths, which is keyed by the lowercased value and keeps the first
 * spelling seen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Diag.Collect.Scripts;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Diag.Script;

namespace Diag.Collect.Products.Win.Sep.Agent.Collect
{
    public class SepDmpFiles : ArchiveFiles
    {
        private const string Key = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\Windows Error Reporting\LocalDumps\";
        private Dictionary<string, string> _paths = new Dictionary<string, string>();

        private static List<string> _sepExeNames = new List<string>
        {
            "ccSvcHst.exe",
            "rtvscan.exe",
            "Smc.exe",
            "SmcGui.exe",
            "PelvetroCorpUI.exe"
        };

        public override string NameSpace => new ObjectName().Namespace;

        protected override string InitialTitle
        {
            get { return "Collecting SEP Dmp Files"; }
        }

        protected override void OnRunInit(UserData userData, Message message)
        {
            base.OnRunInit(userData, message);

            try
            {
                // Each lookup has its own try, so a failing executable is logged and the rest are
                // still read. Key ends in a backslash, giving for example …\LocalDumps\Smc.exe.
                foreach (var exeName in _sepExeNames)
                {
                    try
                    {
                        if (Diag.Collect.Win.Api.Registry.RegKeyStatic.TryGetValue($@"{Key}{exeName}", "DumpFolder", Diag.Database.Models.Win.OsRedirection.None, out var regValue))
                        {
                            var lowerValue = regValue.StringValue.ToLowerInvariant();
                            // If two executables point at C:\Dumps and c:\dumps, only the first
                            // spelling is stored and only one search is added.
                            if (!_paths.ContainsKey(lowerValue))
                            {
                                _paths.Add(lowerValue, regValue.StringValue);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.LogDatabase(this);
                    }
                }

                foreach (var path in _paths)
                {
                    // Path.Combine inserts the separator, so C:\Dumps becomes C:\Dumps\*dmp.
                    var dmpSearch = Path.Combine(path.Value, "*dmp");
                    Files.Add(new SearchFile { File = dmpSearch });
                }
            }
            catch (Exception ex)
            {
                ex.LogDatabase(this);
            }
        }
    }
}
