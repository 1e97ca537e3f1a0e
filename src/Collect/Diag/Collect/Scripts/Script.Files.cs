/*
 * Collects files that match SearchPattern under an expandable directory, on the logical path, the
 * Win64 native path, or both, per OsRedirection. OnExecute expands Dir through
 * DirsAndFiles.ExpandDir, runs EnumFiles for each pass, then logs the expansion and merges the
 * pass results. EnumFiles walks the matches in parallel and hands each file to _file.Collect with
 * its directory and directory id. After the walk it collects, through _dir, every directory that
 * held a match.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Diag.Collect.Os.FileSystem;
using Diag.Database;
using Diag.Database.Models;
using Diag.Database.Models.DalreLin;
using static Diag.Database.Models.DalreLin.SdCmdLog.Enums;
using Diag.Lib;
using Diag.Script;
using static Diag.SdOs;

namespace Diag.Collect.Scripts
{
    // Collect.Script.Files
    public sealed class Files : DbWriteCmd
    {
        /// <summary>
        /// Passed to _file in the constructor, and used after each file walk to collect the
        /// directories that held matches.
        /// </summary>
        private Dir _dir;
        private Os.FileSystem.File _file;

        public override string NameSpace => new ObjectName().Namespace;
        public override Unique Unique => IsUniqueByComponent ? Unique.Application : Unique.Cmd;
        public bool IsUniqueByComponent { get; set; }
        public string Dir { get; set; }
        public string SearchPattern { get; set; }
        public SearchOption SearchOption { get; set; }
        public List<string> ExpandedDirs { get; private set;} = new List<string>();
        public List<Expand> DirExpands { get; set; } = new List<Expand>();
        public Diag.Database.Models.Win.OsRedirection OsRedirection { get; set; }

        public Files()
        {
            _dir = new Dir();
            _file = new Os.FileSystem.File(this, _dir);
        }

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            CmdResult resultFs = CmdResult.Ok();
            CmdResult resultNative = CmdResult.Ok();
            
            IDbConfig dbConfig = userData.DbConfig;

            // Unlike DirsAndFiles, no default expand is added here. An empty DirExpands yields Dir
            // unchanged, and the end message then uses the "not expanded" wording.
            foreach (string dirExpand in DirsAndFiles.ExpandDir(this, DirExpands, Dir))
            {
                ExpandedDirs.Add(dirExpand);
                var redirect = OsRedirection;
                var options = new ParallelOptions
                {
                    CancellationToken = message.CancellationToken
                };

                if (redirect.HasFlag(Database.Models.Win.OsRedirection.Native64Bit) &&
                    dbConfig.PlatformId.HasFlag(PlatformId.Win64))
                {
                    string nativePath = Database.Models.FileSystem.FsDir.NativePath(dbConfig.PlatformId, Database.Models.Win.OsRedirection.Native64Bit, dirExpand);
                    // Equal native and logical paths switch this directory to a logical-only pass
                    // so it is not walked twice.
                    if (nativePath != dirExpand)
                    {
                        ExpandedDirs.Add(nativePath);
                        resultNative = EnumFiles(options, dbConfig, message, nativePath);
                    }
                    else
                    {
                        redirect = Database.Models.Win.OsRedirection.LogicalFileSystem;
                    }
                }

                if (redirect.HasFlag(Database.Models.Win.OsRedirection.LogicalFileSystem))
                {
                    resultFs = EnumFiles(options, dbConfig, message, dirExpand);
                }
            }

            string message1 = DirsAndFiles.EndMessage(DirExpands.Count, Dir, ExpandedDirs);
            SdCmdLogCache log1 = SdCmdLogCreate.Create(this, NameSpace, LogType.DirOrFileExpand, message1);
            Enqueue(log1);

            // Every return in EnumFiles yields Ok, so the statuses compared here match when
            // EnumFiles returns. Cancellation is reported by setting message.IsCanceled, not
            // through the result.
            if (resultFs.Status == resultNative.Status)
            {
                return resultFs;
            }

            return (resultFs.Status == Status.Error) ? resultNative : resultFs;
        }

        /// <summary>
        /// The nativePath parameter also receives the logical path during the logical pass.
        /// </summary>
        private CmdResult EnumFiles(
            ParallelOptions options,
            IDbConfig dbConfig,
            Message message,
            string nativePath)
        {
            try
            {
                // A missing directory is logged and treated as success, so the remaining
                // directories still run.
                if (!Directory.Exists(nativePath))
                {
                    SdCmdLogCache log = SdCmdLogCreate.Create(this, NameSpace, LogType.NotFoundDir, nativePath);
                    Enqueue(log);
                    return CmdResult.Ok();
                }
            }
            catch (Exception e)
            {
                LogFile.Current.Write($"From Directory does not exist check for nativePath: ${nativePath}, SearchPattern: {SearchPattern}, SearchOption: {SearchOption}, EXCEPTION Message: {e.Message} ");
                e.LogDatabase(this, new ObjectName(), LogType.Denied);
                return CmdResult.Ok();
            }
            
            // Caches the directory and its id, so the id is computed once per directory rather
            // than once per file. Its keys also drive directory collection after the walk.
            ConcurrentDictionary<string, DirAndId> dirs = new ConcurrentDictionary<string, DirAndId>();
            try
            {
            // Cancelling options.CancellationToken stops the loop with an
            // OperationCanceledException, caught below.
            Parallel.ForEach(Directory.EnumerateFiles(nativePath, SearchPattern, SearchOption), options, (file) =>
                {
                    try
                    {
                        string dir = Path.GetDirectoryName(file);

                        if (dir != null)
                        {
                            // Two threads can both miss and create an entry. TryAdd keeps the
                            // first, and the other thread still uses its own instance built from
                            // the same directory and platform.
                            if (!dirs.TryGetValue(dir, out DirAndId dirAndId))
                            {
                                dirAndId = new DirAndId(dir, dbConfig.PlatformId);
                                dirs.TryAdd(dir, dirAndId);
                            }

                            _file.Collect(file, dirAndId.Dir, dirAndId.Id, false, dbConfig.PlatformId);
                        }
                    }
                    catch (OperationCanceledException)
                    {
                        // Per-file cancellation only flags the message; other per-file errors are
                        // logged and the loop goes on with the remaining files.
                        message.IsCanceled = true;
                    }
                    catch (Exception e)
                    {
                        LogFile.Current.Write($"Files.EnumFiles file: ${file}, from nativePath: ${nativePath}, SearchPattern: {SearchPattern}, SearchOption: {SearchOption}, EXCEPTION Message: {e.Message} ");
                        e.LogDatabase(this, new ObjectName(), LogType.Exception);
                    }
                }
            );
            }
            catch (OperationCanceledException)
            {
                message.IsCanceled = true;
            }
            catch (Exception e)
            {
                // An enumeration error, such as a denied directory, ends the walk and is logged as
                // Denied. Files already processed keep their directories for the step below.
                LogFile.Current.Write($"Files.EnumFiles enumeration of nativePath: ${nativePath}, SearchPattern: {SearchPattern}, SearchOption: {SearchOption}, EXCEPTION Message: {e.Message} ");
                e.LogDatabase(this, new ObjectName(), LogType.Denied);
            }
            
            // Runs after the parallel loop, so _dir.Collect is called sequentially, once per
            // directory holding at least one matched file. It also runs after a cancellation.
            foreach (string key in dirs.Keys)
            {
                foreach (IRealmObjectCache dirCache in _dir.Collect(key, dbConfig.PlatformId))
                {
                    Enqueue(dirCache);
                }
            }
            dirs.Clear();

            return CmdResult.Ok();
        }
        
        /// <summary>
        /// Pairs a directory with the id that Sha256OsId derives from it for the platform.
        /// </summary>
        private class DirAndId
        {
            public string Dir { get; set; }
            public string Id { get; set; }

            public DirAndId(string dir, PlatformId platformId)
            {
                Dir = dir;
                Id = dir.Sha256OsId(platformId);
            }
        }
    }
}
