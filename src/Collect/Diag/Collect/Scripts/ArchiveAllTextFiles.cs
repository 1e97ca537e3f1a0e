/*
 * After the base DirsAndFiles run, walks every expanded directory recursively. Each file that the
 * subclass's IsTextFile accepts is archived through one shared ArchiveFileForDbWriteCmd, using the
 * format from GetSdArchiveFormat and the product of this command.
 */
using System;
using System.IO;
using System.Linq;
using Diag.Database.Models.DalreLin;
using static Diag.Database.Models.DalreLin.SdCmdLog.Enums;
using Diag.Lib;
using Diag.Script;

namespace Diag.Collect.Scripts
{
    /// <summary>
    /// A DirsAndFiles that, after recording its expanded directories, archives every file below
    /// them that IsTextFile accepts, each in the format GetSdArchiveFormat gives it.
    /// </summary>
    public abstract class ArchiveAllTextFiles : DirsAndFiles
    {
        protected abstract override bool IsTextFile(string file);

        protected abstract SdArchiveFormat GetSdArchiveFormat(string file);

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            CmdResult result = base.OnExecute(userData, message);
            // Only cancellation stops the run here; any other base status still goes on to
            // archiving, and that status is what gets returned.
            if (result.Status == Status.Canceled)
            {
                return result;
            }

            try
            {
                // One helper serves the whole walk, so every file's rows are queued on this
                // command.
                var archiveFileForDbWriteCmd = new ArchiveFileForDbWriteCmd(this, userData);
                // IgnoreInaccessible skips subfolders that cannot be read instead of throwing, so
                // one locked folder does not end the walk.
                var options = new EnumerationOptions { RecurseSubdirectories = true, IgnoreInaccessible = true };
                // Repeated directory strings are dropped and directories that do not exist are
                // skipped; ToList takes the set once, before any file is enumerated.
                foreach (string dir in ExpandedDirs.Distinct().Where(Directory.Exists).ToList())
                {
                    foreach (string file in Directory.EnumerateFiles(dir, "*", options))
                    {
                        // Throws OperationCanceledException, which the handler below turns into a
                        // Canceled result.
                        message.CheckCancellation();
                        if (!IsTextFile(file)) continue;

                        var archiveDbInfo = new ArchiveDbInfo
                        {
                            SdArchiveFormat = GetSdArchiveFormat(file),
                            FamilyShortName = FamilyShortName,
                            ProductShortName = ProductShortName
                        };
                        archiveFileForDbWriteCmd.ArchiveFile(file, archiveDbInfo, userData, ProductShortName);
                    }
                }

                return result;
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (Exception e)
            {
                // Any other failure ends the whole walk; rows already queued for earlier files are
                // not withdrawn.
                e.LogDatabase(this, new ObjectName(), LogType.ExceptionReported, $"dir: {Dir}");
                return CmdResult.ErrorExceptionReported(e.Message);
            }
        }
    }
}
