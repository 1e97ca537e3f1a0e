/*
 * Collects the license files found in a program-data folder by running an external tool on each
 * one and archiving its text output, and triggers a latency probe for one named license. OnExecute
 * fixes a unique name for the run, queues a view entry for the archive group, then enumerates the
 * *.lic files and passes each to CollectFile. CollectFile runs the tool with -f and the file name;
 * on exit code 0, AddToArchive writes the output and queues archive and group records. A failure
 * on one file is logged and the loop continues, while cancellation ends the whole command as
 * canceled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Diag.Script;
using Diag.Collect.Win.Api;
using Diag.CmdLineCommands;
using Diag.Database.Models.Network;
using static Diag.Database.Models.DalreLin.SdCmdLog.Enums;

using Properties = Diag.Properties;
using Diag.Wss;

namespace Diag.Collect.Products.Win.Wss.Cmds
{
    /// <summary>
    /// Collect License files for Wss and Sep
    /// </summary>
    public class LicFiles : DbWriteCmd
    {
        public const string WssConfigGroup = "Wss.LicConfigFiles";
        /// <summary>
        /// Null until OnExecute runs, then set once per run. It becomes the Source of every archive
        /// record and the source handed to Latency, so all output of one run shares it.
        /// </summary>
        string _uniqueName = null;

        public override string NameSpace => new ObjectName().Namespace;
        protected override string InitialTitle => "Collecting WSS Agent/SEP Agent NTR Configuration files";

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                
                // Must come before any CollectFile call, because AddToArchive and Latency both
                // read it.
                _uniqueName = CreateUniqueName();

                FromSdMap expand = new FromSdMap();
                // Get View indicating this output was merged from a WSS collect process
                string filePath = System.IO.Path.Combine(userData.SdMaps.Find("Wss.View.BaseView"), "Files\\Configuration");
                // Only required for the Non-WPF Web Interface and CLI mode.
                // Not needed otherwise since calls are already made to set group membership
                // for command menus and the main collect advanced page.
                SdViewCache vc = new ViewArchiveGroups { Groups = new List<string> { WssConfigGroup }, ViewType = SdViewType.ArchiveGroups, Path = filePath }.AsSdView();
                // Links the configuration view path to WssConfigGroup, the same group each
                // archived file joins in AddToArchive.
                Enqueue(vc as IRealmObjectCache);

                // Only search for lic files in ProgramData folder. CR licenses are located in %PROGRAMDATA%\Alvovio\WSS Agent\*.lic
                var programDataPath = userData.SdMaps.Find("Wss.Dir.ProgramData");
                // Only the top directory is searched, so license files in subfolders are skipped.
                // A missing folder throws, and the command ends with an error result.
                var licFiles = Directory.EnumerateFiles(programDataPath, "*.lic", SearchOption.TopDirectoryOnly);
                foreach (var lic in licFiles)
                {                    
                    CollectFile(lic, expand, userData, message);
                }

                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
                ex.LogDatabase(this, new ObjectName());
                return CmdResult.ErrorExceptionReported(ex.Message);
            }
        }

        void CollectFile(string file, FromSdMap expand, UserData userData, Message message)
        {
            List<string> groups = new List<string> { WssConfigGroup };

            try
            {
                string licFile = Path.GetFileName(file);
                // Only the file name is passed, so C:\Data\cr.lic gives -f cr.lic; the directory
                // is not part of the arguments.
                string filesArgs = $"-f {licFile}";
                string filesPath = userData.SdMaps.Find("Wss.File.WssadExe");
                var cmdLineSdExe = CmdLineSdExe.GetFromCmdLine(Properties.Current.CmdLine);

                using (Collect.Win.Api.Execute filesExe = new Collect.Win.Api.Execute(ProcessInput.CreateCollectProcess(filesPath, filesArgs, cmdLineSdExe)))
                {
                    ProcessOutput retFiles = filesExe.Run(message);
                    // A non-zero exit code skips the file without archiving or logging anything.
                    if (retFiles.ExitCode == 0)
                    {
                        string txt = retFiles.StandardOutput.ToString();
                        AddToArchive(file, txt, groups, userData);

                        // Latency collection only required for CR.lic
                        if (string.Equals(licFile, "cr.lic", StringComparison.OrdinalIgnoreCase))
                        {
                            // The name match ignores case, so CR.LIC also triggers the probe. The
                            // tool output is handed over as the JSON to parse, and this command
                            // itself serves as the database queue.
                            new Latency(this, userData, message, _uniqueName).Create(txt, this);
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Rethrown so OnExecute turns it into a canceled result; any other error only
                // skips this file.
                throw;
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
                ex.LogDatabase(this, new ObjectName());
            }
        }

        void AddToArchive(string file, string txt, List<string> groups, UserData userData)
        {
            // Add the Wssad (config/ntr) Files
            ArchiveText item = new ArchiveText("FileSystem\\" + file, txt);
            userData.Sdz3File.Write(item, this);
            // The archive id is derived from the in-archive path and the platform id. The same id
            // links the archive row queued below and its group row.
            string archiveId = item.PathInArchive.Sha256OsId(userData.DbConfig.PlatformId);

            FileInfo fi = new FileInfo(file);
            // The type and directory ids are derived the same way from the source path. FsFileSize
            // records the length of the tool output text, not the size of the .lic file on disk.
            SdArchiveCache sdArchive = new SdArchiveCache
            {
                Id = archiveId,
                ArchivePath = item.PathInArchive,
                DatabaseTypeStr = SdArchiveDatabaseType.Text.ToString(),
                DatabaseTypeId = file.Sha256OsId(userData.DbConfig.PlatformId),
                DirId = Path.GetDirectoryName(file).Sha256OsId(userData.DbConfig.PlatformId),
                EncodingTypeStr = SdArchiveEncoding.AsciiNoBom.ToString(),
                FormatTypeStr = SdArchiveFormat.Json.ToString(),
                FsFileCreated = fi.CreationTime,
                FsFileModified = fi.LastWriteTime,
                FsFileSize = txt.Length,
                Path = Path.GetDirectoryName(file),
                Name = Path.GetFileName(file),
                Extension = Path.GetExtension(file),
                
                ProductShortNameStr = ProductShortName.ToString(),
                FamilyShortNameStr = FamilyName.FamilyShortName.Wss.ToString(),
                // This is a stand-in for ObjectId since this may be called multiple times
                // and we do not want to move the objects out of the archive
                Source = _uniqueName
            };
            Enqueue(sdArchive);

            SdArchiveGroupCache ag = new SdArchiveGroupCache
            {
                GroupName = WssConfigGroup,
                SdArchiveId = archiveId
            };
            // Places the archive entry in WssConfigGroup, so it appears under the view queued in
            // OnExecute.
            Enqueue(ag);
        }
    }
}
