/*
 * Runs the agent's command-line tool to capture diagnostic data, then stores each captured file in
 * the archive, encrypted, with one SdArchiveCache record per file. The tool's path comes from the
 * install-folder map entry that matches the platform's bitness. If that entry, the folder or the
 * executable is missing, the command is skipped. After a successful capture, the tool's standard
 * output is treated as the capture folder, its files are archived, and a clean command is run.
 * Cancellation returns Canceled, and other exceptions are logged and reported as errors.
 */
using Diag;
using Diag.Collect.Win.Api;
using Diag.Collect.Win.Api.FileSystem;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Diag.Script;
using System;
using System.IO;

namespace Diag.Collect.Products.Win.Sea.Collect
{
    public class SeaAgentCli : DbWriteCmd
    {
        private const int CommandTimeoutMinutes = 30;

        public override string NameSpace => new ObjectName().Namespace;
        protected override string InitialTitle => "Collecting ESA Agent Cli produced data";

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                var agentCliPath = "";

                // 64-bit platforms look up Esa.Dir.INSTALLDIR64, and all others look up
                // Esa.Dir.INSTALLDIR32.
                var regKey = userData.DbConfig.PlatformId.IsWin64() ? "Esa.Dir.INSTALLDIR64" : "Esa.Dir.INSTALLDIR32";
                // agentCliPath is assigned inside the condition only once the map value and the
                // folder both exist, so the log line below shows an empty path unless only the
                // executable is missing.
                if (!(UserData.SdMaps.TryFindValue(regKey, out string installDir) && Directory.Exists(installDir)
                    && File.Exists(agentCliPath = Path.Combine(installDir, "agentcli.exe"))))
                {
                    LogFile.Current.Write($"Agent CLI command could not run. {agentCliPath}");
                    return CmdResult.Skipped();
                }

                // 30 minutes becomes 1,800,000 ms, which fits in an int.
                var commandTimeoutMs = (int)TimeSpan.FromMinutes(CommandTimeoutMinutes).TotalMilliseconds;
                CommandResult captureResult = CommandRunner.RunCommand(agentCliPath, "dalrelin capture", commandTimeoutMs);

                // Cancellation is checked after the capture call returns and before its result is
                // used.
                if (message.CancellationToken.IsCancellationRequested)
                {
                    return CmdResult.Canceled();
                }

                if (!captureResult.IsSuccess)
                {
                    LogFile.Current.Write($"Agent CLI command execution failed. {captureResult.ExitCode} : {captureResult.StandardError} : {captureResult.StandardOutput}");
                    return CmdResult.Error();
                }

                // The capture's standard output, after SanitizePath, is taken as the folder
                // holding the captured files.
                var archiveDir = FilePath.SanitizePath(captureResult.StandardOutput);
                ArchiveDirectory(userData, archiveDir);

                // This call passes no timeout, unlike the capture call.
                var agentCliCleanResult = CommandRunner.RunCommand(agentCliPath, "dalrelin capture clean");

                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (Exception e)
            {
                e.LogDatabase(this);
                return CmdResult.ErrorExceptionReported(e.Message);
            }
        }

        /// <summary>
        /// Each file, found recursively, is read whole into memory, encrypted with
        /// userData.EncryptionKey, and written under FileSystem\&lt;full path&gt; in the Sdz3
        /// archive; for example, C:\cap\a.txt becomes FileSystem\C:\cap\a.txt. A record is then
        /// queued whose ids are Sha256OsId hashes of the archive path, the file path and the parent
        /// folder.
        /// </summary>
        private void ArchiveDirectory(UserData userData, string directoryPath)
        {
            foreach (var filePath in Directory.EnumerateFiles(directoryPath, "*", SearchOption.AllDirectories))
            {
                var fileContent = File.ReadAllBytes(filePath);
                var encryptedFileContent = userData.EncryptionKey.EncryptAsBytes(fileContent);
                var archiveText = new ArchiveText($@"FileSystem\{filePath}", encryptedFileContent);
                userData.Sdz3File.Write(archiveText, this);

                var sdArchiveCache = new SdArchiveCache
                {
                    Id = archiveText.PathInArchive.Sha256OsId(userData.DbConfig.PlatformId),
                    ArchivePath = archiveText.PathInArchive,
                    DatabaseTypeStr = SdArchiveDatabaseType.SdArchive.ToString(),
                    DatabaseTypeId = filePath.Sha256OsId(userData.DbConfig.PlatformId),
                    DirId = Path.GetDirectoryName(filePath).Sha256OsId(userData.DbConfig.PlatformId),
                    EncodingTypeStr = SdEncoding.Detect(filePath).ToString(),
                    FormatTypeStr = SdArchiveFormat.File.ToString(),
                    IsEncrypted = true,
                    Path = Path.GetDirectoryName(filePath),
                    Name = Path.GetFileName(filePath),
                    Extension = Path.GetExtension(filePath),
                    ProductShortNameStr = ProductName.ProductShortName.Esa.ToString(),
                    FamilyShortNameStr = FamilyName.FamilyShortName.Esa.ToString(),
                    Source = CreateUniqueName()
                };
                Enqueue(sdArchiveCache);
            }
        }
    }
}
