/*
 * Reads SQL Server instance names from the registry, looks up each instance's Setup SQLPath, and
 * adds an ERRORLOG* pattern under its Log folder to the inherited Files list, which the base
 * ArchiveFiles execution then archives. Cancellation is returned as a canceled result; any other
 * exception is logged to the database and returned as an error.
 */
using System;
using System.IO;

using Microsoft.Win32;

using Diag.Database.Models.Win;
using Diag.Database.Models.DalreLin;

using Diag.Lib;
using Diag.Script;
using Diag.Collect.Scripts;
using Diag.Collect.Win.Api.Registry;

namespace Diag.Collect.Products.Win.Msft.SqlServer.Collect
{
    /// <summary>
    /// Archives ERRORLOG files from each instance's Setup SQLPath\Log folder.
    /// </summary>
    public class ArchiveErrorLogs : ArchiveFiles
    {
        public override string NameSpace => new ObjectName().Namespace;

        protected override string InitialTitle => "Collecting Microsoft Sql Server Error Logs";

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                // The using block closes the key before archiving starts in the base class.
                using (RegKey regKey = new RegKey(OsRedirection.Win, userData.DbConfig.PlatformId, @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Microsoft SQL Server\Instance Names\SQL", false).Open())
                {
                    // A missing instance-names key is treated as success with nothing to archive.
                    if (!regKey.IsPresent) return CmdResult.Ok("No Instances available");

                    foreach (RegValue regValue in regKey.GetValues(RegistryValueOptions.None))
                    {
                        // Instance value data names the subkey under the server root.
                        string key = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Microsoft SQL Server\" + regValue.StringValue + @"\Setup";
                        // Instances without a SQLPath value under Setup are skipped without a
                        // message.
                        if (RegKeyStatic.TryGetValue(key, "SQLPath", OsRedirection.Win, out RegValue pathRegValue))
                        {
                            // A SQLPath of D:\Data\MSSQL gives D:\Data\MSSQL\Log; instances whose
                            // folder is absent add nothing.
                            string path = Path.Combine(pathRegValue.StringValue, "Log");

                            if (Directory.Exists(path))
                            {
                                // The ERRORLOG* name pattern would also cover numbered copies such
                                // as ERRORLOG.1, all packed as tar.bz2.
                                Files.Add(new SearchFile
                                {
                                    SdArchiveFormat = SdArchiveFormat.TarBz2,
                                    File = Path.Combine(path, "ERRORLOG*")
                                });
                            }
                        }
                    }
                }

                // Returns success without archiving when no instance had an existing Log folder.
                if (Files.Count == 0) return CmdResult.Ok("No instance paths were found to collect data from");

                // Only reached with at least one pattern in Files; the base performs the actual
                // file search and archiving.
                return base.OnExecute(userData, message);
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (Exception exception)
            {
                exception.LogDatabase(this);

                return CmdResult.ErrorExceptionReported(exception.Message);
            }


        }
    }
}
