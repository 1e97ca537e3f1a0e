/*
 * A log command that archives one named file, or every file matching a wildcard, into ArchiveDir
 * of the run's sdz3 archive. OnExecute queues the command's views once, then splits File into
 * directory and name pattern and chooses the single-file or wildcard path. Archive queues an
 * SdArchive row, writes the file to the archive and queues one group row per group. Files that are
 * missing are logged and still give an Ok result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Diag.Database.Models;
using Diag.Database.Models.DalreLin;
using static Diag.Database.Models.DalreLin.SdCmdLog.Enums;
using Diag.Lib;
using Diag.Script;

namespace Diag.Collect.Scripts
{
    /// <summary>
    /// Queued by log commands: archives File (its name may hold wildcards) into ArchiveDir of the
    /// run's archive in the given format. A single file is stored as Name when Name is set;
    /// files matched by a wildcard keep their own names.
    /// </summary>
    public class ArchiveCmdFiles : DbWriteCmd
    {
        public SdArchiveFormat ArchiveFormat { get; }
        public string File { get; }
        public string ArchiveDir { get; }
        public List<string> Groups { get; set; } = new List<string>();
        /// <summary>
        /// Hides the base Views with `new`; these views are queued once per command with a null
        /// archive path, not per archived file.
        /// </summary>
        public new List<ViewArchiveFiles> Views { get; set; } = new List<ViewArchiveFiles>();

        public override string NameSpace => new ObjectName().Namespace;
        public override Unique Unique => Unique.NameSpaceNameProduct;

        public ArchiveCmdFiles(SdArchiveFormat archiveFormat, string file, string archiveDir)
        {
            ArchiveFormat = archiveFormat;
            File = file;
            ArchiveDir = archiveDir;
        }

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                // Only Groups is read by Archive; Views stays empty because the command's own
                // views are queued separately below.
                var archiveDbInfo = new ArchiveDbInfo
                {
                    SdArchiveFormat = ArchiveFormat,
                    Groups = Groups ?? new List<string>(),
                    Views = new List<ViewArchiveFiles>(),
                    FamilyShortName = FamilyShortName,
                    ProductShortName = ProductShortName
                };

                foreach (var view in Views ?? new List<ViewArchiveFiles>())
                {
                    Enqueue(view.Create(SdCmdId, null, userData));
                }

                // Example: "C:\Logs\app*.log" gives dir "C:\Logs" and pattern "app*.log"; only the
                // last segment is checked for wildcards.
                var dir = Path.GetDirectoryName(File);
                var pattern = Path.GetFileName(File);
                var isWildcard = pattern.Contains("*") || pattern.Contains("?");

                if (!isWildcard)
                {
                    // A missing single file is logged as NotFoundFile, and the command still
                    // counts as Ok.
                    if (!System.IO.File.Exists(File))
                    {
                        Enqueue(SdCmdLogCreate.Create(this, NameSpace, LogType.NotFoundFile, File));
                        return CmdResult.Ok();
                    }
                    // Name renames the file in the archive, e.g. File "C:\x\a.log" with Name
                    // "b.log" is stored as b.log under ArchiveDir; without Name it keeps a.log.
                    Archive(userData, archiveDbInfo, File, Name.IsNullOrEmpty() ? pattern : Name);
                    return CmdResult.Ok();
                }

                // A pattern with no directory part, such as "*.log", gives an empty dir and is
                // logged as NotFoundDir rather than searched for in the current directory.
                if (dir.IsNullOrEmpty() || !Directory.Exists(dir))
                {
                    Enqueue(SdCmdLogCreate.Create(this, NameSpace, LogType.NotFoundDir, dir));
                    return CmdResult.Ok();
                }

                // Searches the top directory only; when nothing matches, nothing is archived and
                // the result is still Ok.
                foreach (var file in Directory.EnumerateFiles(dir, pattern))
                {
                    message.CheckCancellation();
                    Archive(userData, archiveDbInfo, file, Path.GetFileName(file));
                }

                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (Exception e)
            {
                e.LogDatabase(this, new ObjectName(), LogType.ExceptionReported, $"file: {File}");
                return CmdResult.ErrorExceptionReported(e.Message);
            }
        }

        private void Archive(UserData userData, ArchiveDbInfo archiveDbInfo, string file, string name)
        {
            var platformId = userData.DbConfig.PlatformId;
            var archiveFile = new ArchiveNamedFile(file, ProductShortName, ArchiveDir, name);
            // The row's Source is this command's Source when set, otherwise a fresh unique name
            // from the command.
            var archiveCache = ArchiveFileForDbWriteCmd.CreateSdArchiveCache(archiveFile, file, archiveDbInfo,
                ProductShortName, platformId, Source.IsNullOrEmpty() ? CreateUniqueName() : Source);

            Enqueue(archiveCache);
            // The row is queued before the file is written, and the group rows below reuse its Id.
            userData.Sdz3File.Write(archiveFile, this);

            foreach (var group in archiveDbInfo.Groups)
            {
                Enqueue(new SdArchiveGroupCache { SdArchiveId = archiveCache.Id, GroupName = group });
            }
        }

        /// <summary>
        /// An archived file stored as archiveDir\name.
        /// </summary>
        private sealed class ArchiveNamedFile : Diag.ArchiveFile
        {
            private readonly string _archiveDir;
            private readonly string _name;

            /// <summary>
            /// The base receives an empty string for a null archiveDir; the stored path itself
            /// comes from PathInArchiveRaw below.
            /// </summary>
            public ArchiveNamedFile(string file, ProductName.ProductShortName productShortName, string archiveDir, string name)
                : base(file, productShortName, archiveDir ?? string.Empty, true)
            {
                _archiveDir = archiveDir;
                _name = name;
            }

            /// <summary>
            /// Example: ArchiveDir "Logs" with name "b.log" gives "Logs\b.log"; an empty or null
            /// ArchiveDir gives just "b.log".
            /// </summary>
            protected override string PathInArchiveRaw =>
                _archiveDir.IsNullOrEmpty() ? _name : _archiveDir + "\\" + _name;
        }
    }
}
