/*
 * Enumerates directories named by an expandable path, through the 64-bit native view of the file
 * system on Win64, the logical view, or both. OnExecute ensures at least one Expand and walks each
 * path that ExpandDir yields. It records each path in ExpandedDirs and runs EnumDirs on the native
 * path, the logical path, or both, according to the OsRedirection flags. The pass results are then
 * merged into one CmdResult, and a single DirOrFileExpand log entry summarises the expansion.
 * ExpandDir and EndMessage are static, so Files and ArchiveFiles reuse the same expansion and
 * message logic. DirsAndFilesIfNotAlvovio repeats the flow but skips directories that AlvovioDirs
 * recognises.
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
    // Collect.Script.DirsAndFiles
    // for e.g. Dir or Dir(s)-attributes.
    public partial class DirsAndFiles : DbWriteCmd
    {
        /// <summary>
        /// Passed to _file in the constructor, so file and directory collection share the same Dir
        /// instance.
        /// </summary>
        private Dir _dir;
        private Os.FileSystem.File _file;

        public override string NameSpace => new ObjectName().Namespace;
        public override Unique Unique => IsUniqueByComponent ? Unique.Application : Unique.Cmd;
        public bool IsUniqueByComponent { get; set; }
        public string Dir { get; set; }
        /// <summary>
        /// Appended to on every execution and never cleared in this class; native paths are added
        /// next to their logical originals.
        /// </summary>
        public List<string> ExpandedDirs { get; private set; } = new List<string>();
        public List<Expand> DirExpands { get; set; } = new List<Expand>();
        public Database.Models.Win.OsRedirection OsRedirection { get; set; }

        public DirsAndFiles()
        {
            _dir = new Dir();
            _file = new Os.FileSystem.File(this, _dir);
        }

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            CmdResult resultFs = CmdResult.Ok();
            CmdResult resultNative = CmdResult.Ok();
            
            IDbConfig dbConfig = userData.DbConfig;

            // Set only when a native pass actually ran. The final merge uses it to tell whether
            // resultNative holds a real outcome or just its Ok default.
            bool nativeRan = false;
            // Guarantees that ExpandDir receives at least one Expand, so Dir is never used
            // unexpanded here.
            SetDirExpands();
            // resultFs and resultNative are overwritten per directory, so after the loop each
            // reflects the last directory that ran its pass.
            foreach (string dirExpand in ExpandDir(this, DirExpands, Dir))
            {
                ExpandedDirs.Add(dirExpand);
                
                // Copied per directory because the native branch may narrow it to
                // LogicalFileSystem for this directory only.
                var redirect = OsRedirection;
                var options = new ParallelOptions
                {
                    CancellationToken = message.CancellationToken
                };

                // The native pass needs both the Native64Bit flag and a Win64 platform; otherwise
                // only the LogicalFileSystem flag decides what runs.
                if (redirect.HasFlag(Database.Models.Win.OsRedirection.Native64Bit) &&
                    dbConfig.PlatformId.HasFlag(PlatformId.Win64))
                {
                    string nativePath = Database.Models.FileSystem.FsDir.NativePath(dbConfig.PlatformId,
                        Database.Models.Win.OsRedirection.Native64Bit, dirExpand);
                    // When the native path equals the logical one, walking it twice would
                    // duplicate work. The directory is switched to a logical-only pass instead,
                    // which runs even if LogicalFileSystem was not configured.
                    if (nativePath != dirExpand)
                    {
                        ExpandedDirs.Add(nativePath);
                        resultNative = EnumDirs(options, dbConfig, message, nativePath);
                        nativeRan = true;
                    }
                    else
                    {
                        redirect = Database.Models.Win.OsRedirection.LogicalFileSystem;
                    }
                }

                if (redirect.HasFlag(Database.Models.Win.OsRedirection.LogicalFileSystem))
                {
                    resultFs = EnumDirs(options, dbConfig, message, dirExpand);
                }
            }

            // DirExpands holds at least one entry after SetDirExpands, so the expanded form of the
            // message is produced here.
            string message1 = EndMessage(DirExpands.Count, Dir, ExpandedDirs);
            SdCmdLogCache log1 = SdCmdLogCreate.Create(this, NameSpace, LogType.DirOrFileExpand, message1);
            Enqueue(log1);

            // Cancellation from either pass takes precedence over any other status.
            if (resultFs.Status == Status.Canceled || resultNative.Status == Status.Canceled)
            {
                return CmdResult.Canceled();
            }

            if (resultNative == resultFs) // ok === Ok
            {
                return resultFs;
            }

            // An error on the logical pass yields the native result when the native pass ran;
            // otherwise the logical one is returned. Example: Fs Error with Native Ok returns Ok.
            return (resultFs.Status == Status.Error && nativeRan) ? resultNative : resultFs;
        }

        /// <summary>
        /// Returns false for every file unless a derived class overrides it.
        /// </summary>
        protected virtual bool IsTextFile(string file) => false;

        protected void SetDirExpands()
        {
            // An existing non-empty list is kept as configured; a null or empty list gets the
            // FromSdMap default.
            if (DirExpands?.Count > 0) return;

            if (DirExpands == null) DirExpands = new List<Expand>();

            DirExpands.Add(new FromSdMap());
        }

        /// <summary>
        /// Lazy iterator, so expansion and its log entries happen only as the caller enumerates.
        /// With no expands the path is yielded unchanged; otherwise the results of each Expand
        /// follow one another in list order, duplicates included. Null results mark an unmapped
        /// path: they are logged against dbWriteCmd when one is given, then skipped.
        /// </summary>
        public static IEnumerable<string> ExpandDir(DbWriteCmd dbWriteCmd, List<Expand> expands, string path)
        {
            if (expands.Count == 0)
            {
                yield return path;
            }
            else
            {
                foreach (Expand expand in expands)
                {
                    foreach (string expandedDir in expand.From(path))
                    {
                        if (expandedDir == null)
                        {
                            if (dbWriteCmd != null)
                            {
                                SdCmdLogCache log = SdCmdLogCreate.Create(dbWriteCmd, dbWriteCmd.NameSpace,
                                    LogType.SdMapIdNotFound, "SdMapIdNotFound: " + path);
                                dbWriteCmd.Enqueue(log);
                            }
                        }
                        else
                        {
                            yield return expandedDir;
                        }
                    }
                }
            }
        } 

        /// <summary>
        /// A count of 0 means no expansion was configured and gives the "not expanded" wording. Any
        /// other count lists the expanded directories, comma-separated. Example: count 1, dir X and
        /// list [A, B] report A,B from X.
        /// </summary>
        internal static string EndMessage(int expandsCount, string dir, List<string> expandDir) =>
            expandsCount == 0
                ? $"Dir was not expanded from '{dir}'"
                : $"Dir was expanded to: '{expandDir.ToDelimitedList(",")}' from: '{dir}' ";
    }
    
    // Collect.Script.DirsAndFilesIfNotAlvovio
    // Optimize performance: ignoring enumerating Alvovio-directories.
    public class DirsAndFilesIfNotAlvovio : DirsAndFiles
    {
        /// <summary>
        /// Same flow as the base class, except that directories recognised by AlvovioDirs are
        /// skipped before enumeration.
        /// </summary>
        protected override CmdResult OnExecute(
            UserData userData,
            Message message)
        {
            CmdResult resultFs = CmdResult.Ok();
            CmdResult resultNative = CmdResult.Ok();

            IDbConfig dbConfig = userData.DbConfig;

            bool nativeRan = false;
            SetDirExpands();
            foreach (string dirExpand in ExpandDir(this, DirExpands, Dir))
            {
                // Skipped directories are not added to ExpandedDirs and get no native or logical
                // pass; only the logical path is checked.
                if (AlvovioDirs.IsAlvovioDir(dirExpand))
                {
                    continue;
                }
                ExpandedDirs.Add(dirExpand);

                var redirect = OsRedirection;
                var options = new ParallelOptions
                {
                    CancellationToken = message.CancellationToken
                };

                if (redirect.HasFlag(Database.Models.Win.OsRedirection.Native64Bit) &&
                    dbConfig.PlatformId.HasFlag(PlatformId.Win64))
                {
                    string nativePath = Database.Models.FileSystem.FsDir.NativePath(dbConfig.PlatformId,
                        Database.Models.Win.OsRedirection.Native64Bit, dirExpand);
                    if (nativePath != dirExpand)
                    {
                        ExpandedDirs.Add(nativePath);
                        resultNative = EnumDirs(options, dbConfig, message, nativePath);
                        nativeRan = true;
                    }
                    else
                    {
                        redirect = Database.Models.Win.OsRedirection.LogicalFileSystem;
                    }
                }

                if (redirect.HasFlag(Database.Models.Win.OsRedirection.LogicalFileSystem))
                {
                    resultFs = EnumDirs(options, dbConfig, message, dirExpand);
                }
            }

            string message1 = EndMessage(DirExpands.Count, Dir, ExpandedDirs);
            SdCmdLogCache log1 = SdCmdLogCreate.Create(this, NameSpace, LogType.DirOrFileExpand, message1);
            Enqueue(log1);

            if (resultFs.Status == Status.Canceled || resultNative.Status == Status.Canceled)
            {
                return CmdResult.Canceled();
            }

            if (resultNative == resultFs) // ok === Ok
            {
                return resultFs;
            }

            return (resultFs.Status == Status.Error && nativeRan) ? resultNative : resultFs;
        }
    }
}
