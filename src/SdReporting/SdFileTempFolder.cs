/*
 * Owns a private working folder, Dir, with fixed Archive, TraceSessions and RebootState subfolder
 * paths. Create makes Dir and its Archive subfolder. Dispose, also run by the finalizer, deletes
 * the whole tree, handing reparse points to SdFileCleanup instead of entering them. Anything it
 * cannot remove is scheduled for deletion at reboot.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Diag.Lib;

namespace Diag
{
    public class SdFileTempFolder : IDisposable
    {
        public const string Archive = "Archive";
        public const string TraceSessions = "TraceSessions";
        public const string RebootState = "RebootState";
        /// <summary>
        /// Only the path is derived here; Create makes neither this folder nor RebootStateDir.
        /// </summary>
        public string TraceSessionsDir => Path.Combine(this.Dir, SdFileTempFolder.TraceSessions);
        public string RebootStateDir => Path.Combine(this.Dir, SdFileTempFolder.RebootState);
        public bool IsRebooting { get; set; }
        public string Dir { get; protected set; }
        public string ArchiveDir => Path.Combine(Dir, Archive);

        public SdFileTempFolder(string dir)
        {
            Dir = dir;
        }

        ~SdFileTempFolder()
        {
            Dispose();
        }

        public virtual void Create()
        {
            if (string.IsNullOrEmpty(Dir))
            {
                throw new Exception("Cannot create private temp folder.");
            }

            if (!Directory.Exists(Dir))
            {
                Directory.CreateDirectory(Dir);
            }

            if (!Directory.Exists(ArchiveDir))
            {
                Directory.CreateDirectory(ArchiveDir);
            }
        }


        protected void Delete()
        {
            try
            {
                LogFile.Current.Write("TempFolder.Detach");
                Delete(Dir);
            }
            catch (Exception e)
            {
                LogFile.Current.Write(e);
            }
        }

        private void Delete(string folder, bool delete_root_folder= true)
        {
            LogFile.Current.Write($"TempFolder.Delete folder: {folder}, delete_root_folder: {delete_root_folder}");

            // Skips any folder whose path does not begin with Dir, compared case-insensitively, so
            // deletion is limited to paths under that prefix.
            if (string.IsNullOrEmpty(folder) || !folder.StartsWith(this.Dir, StringComparison.CurrentCultureIgnoreCase)) {
                return;
            }
            if (!Directory.Exists(folder)) {
                return;
            }
            try
            {
                // A reparse point is not recursed into; it goes to TryRemoveReparsePoint, with
                // reboot deletion as the fallback.
                if (SdFileCleanup.IsReparsePoint(folder))
                {
                    if (!SdFileCleanup.TryRemoveReparsePoint(folder))
                    {
                        SdFileCleanup.ScheduleForRebootDelete(folder);
                    }

                    return;
                }

                // Children go first, subfolders and then files, so the folder is as empty as
                // possible before TryDeleteDirectory is tried; any item that fails is scheduled
                // for reboot deletion.
                foreach (var subDirPath in Directory.GetDirectories(folder))
                {
                    if (SdFileCleanup.IsReparsePoint(subDirPath))
                    {
                        if (!SdFileCleanup.TryRemoveReparsePoint(subDirPath))
                        {
                            SdFileCleanup.ScheduleForRebootDelete(subDirPath);
                        }
                    }
                    else
                    {
                        Delete(subDirPath);
                    }
                }

                foreach (var file in Directory.GetFiles(folder))
                {
                    if (!SdFileCleanup.TryDeleteFile(file))
                    {
                        SdFileCleanup.ScheduleForRebootDelete(file);
                    }
                }


                if (!delete_root_folder) {
                    return;
                }

                if (!SdFileCleanup.TryDeleteDirectory(folder))
                {
                    SdFileCleanup.ScheduleForRebootDelete(folder);
                }
            }
            catch (Exception e)
            {
                LogFile.Current.Write(e);
            }
        }

        /// <summary>
        /// Accepts a path whose lower-cased form ends in temp followed by digits, the form
        /// BuildPath produces. For example, folder C:\work with pid 42 gives C:\work\Temp42, which
        /// lower-cases to c:\work\temp42 and matches.
        /// </summary>
        protected static bool IsValidTempDir(string dir)
        {
            return (dir != null && Regex.IsMatch(dir.ToLowerInvariant(), @"temp[0-9]+$"));
        }

        public virtual void Dispose()
        {
            LogFile.Current.Write($"TempFolder.Dispose Dir: {Dir}");

            // A null Dir means there is nothing to delete; an empty one reaches Delete, whose
            // guard returns at once.
            if (Dir == null)
            {
                return;
            }

            Delete();
        }
        public static string BuildPath(string folder, int pid)
        {
            return Path.Combine(folder, "Temp" + pid);
        }
    }
}
