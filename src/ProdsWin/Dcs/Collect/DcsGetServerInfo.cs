/*
 * Runs getserverinfo.bat from the management server's tools folder, finds the zip it reports
 * writing, and stores that zip in the collection archive. OnExecute reads the tools directory
 * recorded under MapIdsDcs.ServerToolsDir and runs the batch file through cmd.exe with piped
 * input, so a pause prompt gets an answer. It then parses standard output for the zip path, waits
 * until the file can be opened, and archives and deletes it. A missing batch file skips the
 * command, and a missing or locked zip is an error. Failures after the wait are only logged, so
 * the command still returns Ok.
 */
using Diag.Collect.Win.Api;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using static Diag.FamilyName;
using Diag.Lib;
using static Diag.ProductName;
using Diag.Script;
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Diag.Collect.Products.Win.Dcs.Collect
{
    public class DcsGetServerInfo : DbWriteCmd
    {
        /// <summary>
        /// Used both as the batch file timeout in minutes (30, so 1,800,000 ms) and as the number
        /// of one-second attempts WaitForFileAccess makes.
        /// </summary>
        const int CommandTimeoutMinutes = 30;
        public override string NameSpace
        {
            get { return new ObjectName().Namespace; }
        }
        protected override string InitialTitle
        {
            get
            {
                return "Collecting DCS Server Info via getserverinfo.bat";
            }
        }
        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                string batchFilePath = "";

                // Get the getserverinfo.bat file from the DCS installation
                string toolsDir;
                // batchFilePath is assigned only when the first two checks pass, so the log line
                // below shows an empty path when the map entry or the directory is missing.
                if (!UserData.SdMaps.TryFindValue(MapIdsDcs.ServerToolsDir, out toolsDir) ||
                    !Directory.Exists(toolsDir) ||
                    !File.Exists(batchFilePath = Path.Combine(toolsDir, "getserverinfo.bat")))
                {
                    LogFile.Current.Write($"DCS getserverinfo.bat could not be found. {batchFilePath}");
                    return CmdResult.Skipped();
                }

                var result = ExecuteBatchFileWithInput(batchFilePath, (int)TimeSpan.FromMinutes(CommandTimeoutMinutes).TotalMilliseconds);
                // A failed or timed-out run is only logged; its output, which may be partial, is
                // still searched for the zip path.
                if (!result.IsSuccess)
                    LogFile.Current.Write($"DCS getserverinfo.bat execution - {result.ExitCode} : {result.StandardError}");

                string zipFilePath = ExtractZipFilePathFromOutput(result.StandardOutput);
                if (string.IsNullOrEmpty(zipFilePath))
                {
                    LogFile.Current.Write($"Could not find zip file path in getserverinfo.bat output. Output: {result.StandardOutput}");
                    return CmdResult.Error();
                }

                if (!File.Exists(zipFilePath))
                {
                    LogFile.Current.Write($"Zip file does not exist at expected path: {zipFilePath}");
                    return CmdResult.Error();
                }

                // Wait for the file handle to be released (getserverinfo.bat invokes java.exe)
                if (!WaitForFileAccess(zipFilePath))
                {
                    LogFile.Current.Write($"Timeout waiting for zip file to be released: {zipFilePath}");
                    return CmdResult.Error();
                }

                try
                {
                    // ArchiveZipFile catches and logs its own errors, so the delete below runs
                    // whether or not archiving succeeded.
                    ArchiveZipFile(userData, zipFilePath);

                    // Delete the temp zip file created by getserverinfo.bat
                    try
                    {
                        // A failed delete leaves the zip in place and is logged without changing
                        // the result.
                        File.Delete(zipFilePath);
                    }
                    catch (Exception deleteEx)
                    {
                        LogFile.Current.Write($"Could not delete temp zip file {zipFilePath}: {deleteEx.Message}");
                    }
                }
                catch (Exception ex)
                {
                    LogFile.Current.Write($"Error processing zip file {zipFilePath}: {ex.Message}");
                }

                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (Exception ex)
            {
                ex.LogDatabase(this, new ObjectName());
                return CmdResult.ErrorExceptionReported(ex.Message);
            }
        }

        /// <summary>
        /// Executes a batch file with automatic input ("press any key")
        /// </summary>
        /// <param name="batchFilePath">Full path to the batch file</param>
        /// <param name="timeoutMs">Timeout in milliseconds</param>
        /// <returns>Commandresult with standardoutput and exit code</returns>
        private CommandResult ExecuteBatchFileWithInput(string batchFilePath, int timeoutMs)
        {
            try
            {
                // Resolves cmd.exe from the system folder rather than by searching PATH.
                string cmdPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "cmd.exe");

                // The outer quotes wrap the whole echo pipeline for /c, and the inner quotes keep
                // a batch path with spaces intact; echo. feeds one empty line to the batch file's
                // input.
                var startInfo = new ProcessStartInfo
                {
                    FileName = cmdPath,
                    Arguments = $"/c \"echo. | \"{batchFilePath}\"\"", // An empty line is sent as input (simulates pressing a key)
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    CreateNoWindow = true
                };

                using (var process = new Process { StartInfo = startInfo })
                {
                    var outputBuilder = new System.Text.StringBuilder();
                    var errorBuilder = new System.Text.StringBuilder();

                    process.OutputDataReceived += (sender, e) =>
                    {
                        // A null Data marks the end of the stream and is not appended.
                        if (e.Data != null)
                            outputBuilder.AppendLine(e.Data);
                    };

                    process.ErrorDataReceived += (sender, e) =>
                    {
                        if (e.Data != null)
                            errorBuilder.AppendLine(e.Data);
                    };

                    process.Start();
                    process.BeginOutputReadLine();
                    process.BeginErrorReadLine();

                    bool completed = process.WaitForExit(timeoutMs);

                    if (!completed)
                    {
                        // Kill without arguments ends the cmd.exe process itself; the output
                        // buffered up to this point is still returned.
                        process.Kill();
                        return new CommandResult
                        {
                            ExitCode = -1,
                            TimedOut = true,
                            StandardOutput = outputBuilder.ToString(),
                            StandardError = "Process timed out and was killed"
                        };
                    }

                    // After the timed wait succeeds, the parameterless WaitForExit also waits for
                    // the asynchronous output events to finish, so the builders are complete
                    // before they are read.
                    process.WaitForExit();

                    return new CommandResult
                    {
                        ExitCode = process.ExitCode,
                        TimedOut = false,
                        StandardOutput = outputBuilder.ToString(),
                        StandardError = errorBuilder.ToString()
                    };
                }
            }
            catch (Exception ex)
            {
                LogFile.Current.Write($"Error executing batch file {batchFilePath}: {ex.Message}");
                return new CommandResult
                {
                    ExitCode = -1,
                    TimedOut = false,
                    StandardOutput = "",
                    StandardError = ex.Message
                };
            }
        }

        /// <summary>
        /// Waits for the file to be accessible, with a timeoutMs
        /// </summary>
        /// <param name="filePath">Path to the file</param>
        /// <returns>True if file is accessible, false if the timeoutMs is reached</returns>
        private bool WaitForFileAccess(string filePath)
        {
            // Java.exe takes some seconds to release file handle
            for (int i = 0; i < CommandTimeoutMinutes; i++)
            {
                try
                {
                    using (var stream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        return true;
                    }
                }
                catch (IOException)
                {
                    Thread.Sleep(1000);
                }
                catch (Exception ex)
                {
                    LogFile.Current.Write($"Error checking file access for {filePath}: {ex.Message}");
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Extracts the zip file path from the getserverinfo.bat output
        /// </summary>
        /// <param name="output">The stdout from the batch file execution</param>
        /// <returns>The zip file path, or null if not found</returns>
        private string ExtractZipFilePathFromOutput(string output)
        {
            if (string.IsNullOrEmpty(output))
                return null;

            string[] lines = output.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

            // Look for line containing "***" (indicates zip file location) with .zip extension
            foreach (string line in lines)
            {
                if (line.Contains("***") && line.Contains(".zip") && line.Contains("\""))
                {
                    // Extract the path from between the quotes
                    int firstQuote = line.IndexOf('\"');
                    int lastQuote = line.LastIndexOf('\"');

                    if (firstQuote >= 0 && lastQuote > firstQuote)
                    {
                        string path = line.Substring(firstQuote + 1, lastQuote - firstQuote - 1);
                        if (path.Contains("dcs_management_server_") && path.EndsWith(".zip"))
                        {
                            return path;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Archives the dcs_management_server_export zip file to the user's data store
        /// </summary>
        /// <param name="userData">User data context</param>
        /// <param name="zipFilePath">The zip file to archive</param>
        private void ArchiveZipFile(UserData userData, string zipFilePath)
        {
            try
            {
                var archiveFile = new ArchiveFile(zipFilePath, ProductShortName.DcsServer, "FileSystem", false);

                try
                {
                    // A failure here only leaves OriginalFileInfo unset; archiving goes on.
                    archiveFile.OriginalFileInfo = new FileInfo(zipFilePath);
                }
                catch (Exception ex)
                {
                    LogFile.Current.Write(ex, $"Unable to create FileInfo for: {zipFilePath}");
                }

                // Id, DatabaseTypeId and DirId come from Sha256OsId, applied with the platform id
                // to the archive path, the zip path and its directory.
                var sdArchiveCache = new SdArchiveCache
                {
                    Id = archiveFile.PathInArchive.Sha256OsId(userData.DbConfig.PlatformId),
                    ArchivePath = archiveFile.PathInArchive,
                    DatabaseTypeStr = SdArchiveDatabaseType.FileSystem.ToString(),
                    DatabaseTypeId = zipFilePath.Sha256OsId(userData.DbConfig.PlatformId),
                    DirId = Path.GetDirectoryName(zipFilePath).Sha256OsId(userData.DbConfig.PlatformId),
                    EncodingTypeStr = SdEncoding.Detect(zipFilePath).ToString(),
                    FormatTypeStr = SdArchiveFormat.Raw.ToString(),
                    IsEncrypted = false,
                    Path = Path.GetDirectoryName(zipFilePath),
                    Name = Path.GetFileName(zipFilePath),
                    Extension = Path.GetExtension(zipFilePath),
                    ProductShortNameStr = ProductShortName.DcsServer.ToString(),
                    FamilyShortNameStr = FamilyShortName.Dcs.ToString(),
                    Source = CreateUniqueName(),
                };

                Enqueue(sdArchiveCache);
                userData.Sdz3File.Write(archiveFile, this);
                LogFile.Current.Write($"Archived DCS server info zip file: {zipFilePath}");

            }
            catch (Exception ex)
            {
                LogFile.Current.Write($"Error archiving zip file {zipFilePath}: {ex.Message}");
            }
        }
    }
}
