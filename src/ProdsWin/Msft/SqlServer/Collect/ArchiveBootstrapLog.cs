/*
 * Gathers SQL Server setup bootstrap logs into a TarBz2 archive. OnExecute walks the numeric
 * subkeys under the SQL Server registry key, reads each one's Bootstrap\BootstrapDir value and,
 * when its Log folder has a subdirectory, adds search entries for the summary, text, HTML,
 * settings and log files. The inherited ArchiveFiles run then collects whatever was added to
 * Files; if nothing was added it stops early with an OK result.
 */
using System;
using System.IO;

using Microsoft.Win32;

using Diag.Database.Models.Win;
using Diag.Database.Models.DalreLin;

using Diag.Lib;
using Diag.Script;
using Diag.Collect.Scripts;
using Diag.Collect.Win.Lib;
using Diag.Collect.Win.Api.Registry;

namespace Diag.Collect.Products.Win.Msft.SqlServer.Collect
{
    public class ArchiveBootstrapLog : ArchiveFiles
    {
        public override string NameSpace => new ObjectName().Namespace;

        protected override string InitialTitle => "Collecting Microsoft Sql Server Bootstrap Logs";

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                const string instancesKey = "HKEY_LOCAL_MACHINE" + "\\" + @"SOFTWARE\Microsoft\Microsoft SQL Server";

                using (RegKey regKey = new RegKey(OsRedirection.Win, userData.DbConfig.PlatformId, instancesKey, false).Open())
                {
                    if (!regKey.IsPresent) return CmdResult.Ok("No bootstrap logs available");

                    foreach (var subKeyName in regKey.GetSubKeyNames())
                    {
                        // Only subkeys made entirely of digits are examined: a subkey named 150 is
                        // read, one containing letters or a dot is skipped.
                        if (subKeyName.IsAllNumeric())
                        {
                            const string id = "BootstrapDir";
                            string key = instancesKey + "\\" + subKeyName + "\\" + "Bootstrap";
                            if (RegKeyStatic.TryGetValue
                                (key, id, OsRedirection.Win, out RegValue regValue))
                            {
                                // The logs are looked for in a Log folder under the bootstrap
                                // directory.
                                string path = Path.Combine(regValue.StringValue, "Log");

                                if (Directory.Exists(path))
                                {
                                    string[] strings = Directory.GetDirectories(path);

                                    if (strings.Length > 0)
                                    {
                                        // Only the first subdirectory returned by
                                        // Directory.GetDirectories is searched; any others are
                                        // ignored.
                                        string dir = strings[0];

                                        // Summary.txt is taken from the Log folder itself, while
                                        // the remaining patterns are matched in that subdirectory.
                                        AddTextFiles(Path.Combine(path, "Summary.txt"));
                                        AddTextFiles(Path.Combine(dir, "*.txt"));
                                        AddTextFiles(Path.Combine(dir, "*.htm"));
                                        AddTextFiles(Path.Combine(dir, "Settings.xml"));

                                        // The .log files are archived like the others but without
                                        // the MsftSql.Text group.
                                        Files.Add(new SearchFile
                                        {
                                            SdArchiveFormat = SdArchiveFormat.TarBz2,
                                            SearchOption = System.IO.SearchOption.TopDirectoryOnly,
                                            File = Path.Combine(dir, "*.log")
                                        });
                                    }

                                }
                            }
                        }
                    }
                }

                // With nothing to collect no archive is made and the command still succeeds.
                if (Files.Count == 0) return CmdResult.Ok("No Bootstrap paths were found to collect data from");

                return base.OnExecute(userData, message);
            }
            catch (OperationCanceledException)
            {
                // Cancellation is reported as a canceled result rather than as an error.
                return CmdResult.Canceled();
            }
            catch (Exception exception)
            {
                exception.LogDatabase(this);

                return CmdResult.ErrorExceptionReported(exception.Message);
            }


        }


        /// <summary>
        /// Adds one top-directory search entry for a path or wildcard, archived as TarBz2 and
        /// tagged with the MsftSql.Text group.
        /// </summary>
        private void AddTextFiles(string file)
        {
            const string text_group = "MsftSql.Text";

            SearchFile searchFile = new SearchFile
            {
                SdArchiveFormat = SdArchiveFormat.TarBz2,
                SearchOption = System.IO.SearchOption.TopDirectoryOnly,
                File = file,
            };
            searchFile.Groups.Add(text_group);

            Files.Add(searchFile);
        }
    }
}
