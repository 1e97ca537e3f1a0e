/*
 * Walks one folder tree and queues a database record for every folder and file in it. EnumDirs
 * checks that the start folder exists, then calls the recursive EnumDir. EnumDir checks for
 * cancellation, queues the folder's records from _dir, records each file through _file, then walks
 * the subfolders with Parallel.ForEach under the caller's options. Cancellation reaches EnumDirs
 * either directly or wrapped in AggregateException, and both give Canceled; any other exception is
 * logged and becomes an error result.
 */
using System;
using System.Collections.Generic;
using System.IO;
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
    // The half of DirsAndFiles that walks one expanded directory.
    public partial class DirsAndFiles
    {
        /// <summary>
        /// Records dir, every folder below it and every file in them (with their folder chains) in
        /// the database queue. Subfolders are walked in parallel under options; a folder that cannot
        /// be read is logged and skipped, cancellation returns Canceled.
        /// </summary>
        protected CmdResult EnumDirs(ParallelOptions options, IDbConfig dbConfig, Message message, string dir)
        {
            // Read once and passed down, so the recursive calls never touch dbConfig.
            PlatformId platformId = dbConfig.PlatformId;
            try
            {
                // A missing start folder is not an error: a NotFoundDir row is queued and the
                // result is still Ok.
                if (!Directory.Exists(dir))
                {
                    SdCmdLogCache log = SdCmdLogCreate.Create(this, NameSpace, LogType.NotFoundDir, dir);
                    Enqueue(log);
                    return CmdResult.Ok();
                }

                // Runs synchronously and returns only when every nested Parallel.ForEach has
                // finished.
                EnumDir(options, platformId, message, dir);
                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (AggregateException ae) when (ae.InnerException is OperationCanceledException)
            {
                // Parallel.ForEach wraps exceptions thrown by its bodies, so a CheckCancellation
                // deep in the tree arrives here. Only the first inner exception is tested.
                return CmdResult.Canceled();
            }
            catch (Exception e)
            {
                // Any other failure is logged with the folder, and only its message goes into the
                // result.
                e.LogDatabase(this, new ObjectName(), LogType.ExceptionReported, $"dir: {dir}");
                return CmdResult.ErrorExceptionReported(e.Message);
            }
        }

        /// <summary>
        /// Runs on several thread-pool threads at once, so Enqueue, _dir and _file are called
        /// concurrently.
        /// </summary>
        private void EnumDir(ParallelOptions options, PlatformId platformId, Message message, string dir)
        {
            // Checked on entry to each folder, so a cancel stops the walk at the next folder
            // boundary.
            message.CheckCancellation();

            // The folder's own rows are queued before its contents are listed, so they survive a
            // listing failure below.
            foreach (IRealmObjectCache fsDir in _dir.Collect(dir, platformId))
            {
                Enqueue(fsDir);
            }

            IEnumerable<string> subDirs;
            try
            {
                // Files are recorded in sequence on this thread; only subfolders run in parallel.
                foreach (string file in Directory.EnumerateFiles(dir))
                {
                    _file.CollectWithDir(file, false, platformId);
                }
                subDirs = Directory.EnumerateDirectories(dir);
            }
            catch (Exception e) when (e is UnauthorizedAccessException || e is IOException)
            {
                // An unreadable or vanished folder is logged and its subtree is skipped, while its
                // siblings go on. Files already recorded stay queued.
                e.LogDatabase(this, new ObjectName(), LogType.NotFoundDir, $"dir: {dir}");
                return;
            }

            // Recurses with the same options and returns once every subtree is done.
            Parallel.ForEach(subDirs, options, subDir => EnumDir(options, platformId, message, subDir));
        }
    }
}
