/*
 * Archives files named by search entries into the database. OnExecute builds one
 * ArchiveFileForDbWriteCmd for the run, enqueues the command-level views, then hands each
 * SearchFile and its chosen Expand to ArchiveFile. ArchiveFile expands the entry's path and treats
 * each result either as a wildcard pattern to enumerate in its directory or as a single file. It
 * filters candidates with SearchFile.IsFileCollected and passes the rest to the shared archiver,
 * together with one ArchiveDbInfo built per entry. Unmapped paths, missing directories and missing
 * files become log entries instead of failing the run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Diag.Database;
using Diag.Database.Models;
using Diag.Database.Models.DalreLin;
using static Diag.Database.Models.DalreLin.SdCmdLog.Enums;
using Diag.Lib;
using Diag.Script;
using static Diag.SdOs;

namespace Diag.Collect.Scripts
{
    // Collect.Script.ArchiveFiles
    public class ArchiveFiles : DbWriteCmd
    {
        /// <summary>
        /// Created anew at the start of every OnExecute and shared by all ArchiveFile calls of that
        /// run, so ArchiveFile depends on it being set first.
        /// </summary>
        private ArchiveFileForDbWriteCmd _archiveFileForDbWriteCmd;
        /// <summary>
        /// Fallback expansion used for any SearchFile that does not carry exactly one Expand of its
        /// own.
        /// </summary>
        private FromSdMap _fromSdMap = new FromSdMap();

        public List<SearchFile> Files { get; set; } = new List<SearchFile>();
        /// <summary>
        /// Command-level groups and views; ArchiveFile puts them ahead of each entry's own groups
        /// and views in the ArchiveDbInfo.
        /// </summary>
        public List<string> Groups { get; set; } = new List<string>();
        public List<ViewArchiveFiles> Views { get; set; } = new List<ViewArchiveFiles>();
        
        public override string NameSpace => new ObjectName().Namespace;
        public override Unique Unique => IsUniqueByComponent ? Unique.Application : Unique.Cmd;
        public bool IsUniqueByComponent { get; set; }

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                _archiveFileForDbWriteCmd = new ArchiveFileForDbWriteCmd(this, userData);

                // Only the command-level Views are enqueued here; views listed on individual
                // SearchFile entries reach the archiver only through ArchiveDbInfo.
                AddViews(userData);

                foreach (SearchFile file in Files)
                {
                    // With zero expands, or with two or more, the shared FromSdMap is used and the
                    // entry's own expands are not consulted; only a single expand is used as
                    // given.
                    Expand expand = (file.Expands.Count == 1) ? file.Expands[0] : _fromSdMap;

                    ArchiveFile(userData, message, file, expand);
                }

                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                // A cancellation raised inside ArchiveFile ends the whole run here, so the
                // remaining entries are skipped.
                return CmdResult.Canceled();
            }
            catch (Exception e)
            {
                // Any other failure is logged and stops processing of the remaining entries.
                e.LogDatabase(this, new ObjectName(), LogType.Exception);
                return CmdResult.ErrorExceptionReported(e.Message, false);
            }
        }

        #region AddToDatabase and ArchiveFile
        
        private void ArchiveFile(ISdFile sdFile, Message message, SearchFile searchFile, Expand expand)
        {
            PlatformId platformId = sdFile.DbFile.PlatformId;
            // Built once per entry and reused for every file the entry yields. Example: command
            // Groups [A] and entry Groups [B] give [A, B].
            ArchiveDbInfo archiveDbInfo = new ArchiveDbInfo
            {
                SdArchiveFormat = searchFile.SdArchiveFormat,
                IsMaskSensitiveContent = searchFile.IsMaskSensitiveContent,
                Groups = Groups.Concat(searchFile.Groups).ToList(),
                Views = Views.Concat(searchFile.Views).ToList(),
                FamilyShortName = FamilyShortName,
                ProductShortName = ProductShortName
            };

            // Collects the directory of every non-null expansion in order, duplicates included,
            // for the expand log message.
            List<string> listExpandDir = new List<string>();
            string fromDir = Path.GetDirectoryName(searchFile.File);
            foreach (string expandedFile in expand.From(searchFile.File))
            {
                // A null expansion means the map had no entry for the path; it is logged and the
                // loop moves on.
                if (expandedFile == null)
                {
                    SdCmdLogCache log = SdCmdLogCreate.Create(this, NameSpace, LogType.SdMapIdNotFound,
                        searchFile.File);
                    Enqueue(log);
                }
                else
                {
                    // Checked once per expansion, outside the inner try, so a cancellation
                    // propagates to OnExecute instead of being logged here.
                    message.CheckCancellation();

                    try
                    {
                        string dir = Path.GetDirectoryName(expandedFile);
                        listExpandDir.Add(dir);
                        string searchPattern = Path.GetFileName(expandedFile);
                        // Only a '*' in the file-name part selects enumeration; a '?' pattern, or
                        // a path with no directory part, falls through to the exact-file check.
                        // Example: C:\logs\*.log enumerates C:\logs with the pattern *.log.
                        if (dir != null && searchPattern.Contains("*")) // exists wildcard(s) in expandedFile
                        {
                            if (!Directory.Exists(dir))
                            {
                                SdCmdLogCache log = SdCmdLogCreate.Create(this, NameSpace, LogType.NotFoundDir, dir);
                                Enqueue(log);
                            }
                            else
                            {
                                // The entry's SearchOption applies only here, deciding whether
                                // subdirectories are searched as well.
                                IEnumerable<string> files = Directory.EnumerateFiles(dir, searchPattern,
                                    searchFile.SearchOption);
                                foreach (string file in files)
                                {
                                    if (!searchFile.IsFileCollected(platformId, file)) continue;

                                    _archiveFileForDbWriteCmd.ArchiveFile(file, archiveDbInfo, sdFile,
                                        ProductShortName);
                                }
                            }
                        }
                        else
                        {
                            if (File.Exists(expandedFile))
                            {
                                if (searchFile.IsFileCollected(platformId, expandedFile))
                                {
                                    _archiveFileForDbWriteCmd.ArchiveFile(expandedFile, archiveDbInfo, sdFile,
                                        ProductShortName);
                                }
                            }
                            else
                            {
                                SdCmdLogCache log = SdCmdLogCreate.Create(this, NameSpace, LogType.NotFoundFile,
                                    expandedFile);
                                Enqueue(log);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // An error on one expansion is logged with its search option and path, and
                        // the loop continues with the next expansion.
                        e.LogDatabase(this, new ObjectName(), LogType.Exception,
                            $" SearchOption: {searchFile.SearchOption}, file: {expandedFile}");
                    }

                    // Emitted after each expansion with the directories gathered so far. A path
                    // that expands to two entries therefore produces two log records, and the
                    // second lists both directories.
                    string message1 = DirsAndFiles.EndMessage(listExpandDir.Count, fromDir, listExpandDir);
                    SdCmdLogCache log1 = SdCmdLogCreate.Create(this, NameSpace, LogType.DirOrFileExpand, message1);
                    Enqueue(log1);
                }
            }
        }

        private void AddViews(ISdFile sdFile)
        {
            foreach (ViewArchiveFiles viewArchiveFiles in Views)
            {
                Enqueue(viewArchiveFiles.Create(null, null, sdFile));
            }
        }
        
        #endregion
    }
}
