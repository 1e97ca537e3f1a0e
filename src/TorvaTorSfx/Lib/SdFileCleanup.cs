/*
 * Deletes directory trees item by item and falls back to the Win32 MoveFileEx call to schedule
 * anything that cannot be removed for deletion at the next restart. DeleteAll and
 * CleanupDirAndParent both walk the tree through DeleteAllRecursive. That method removes
 * reparse-point subdirectories with RemoveDirectory instead of descending into them. The per-item
 * helpers log failures to LogFile.Current instead of throwing. CleanupDirAndParent also removes
 * the parent directory, or schedules it when entries remain.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace Diag.Lib {
    public static class SdFileCleanup {
        /// <summary>
        /// With a null new name, this flag makes MoveFileEx register the path for deletion during
        /// the next restart.
        /// </summary>
        private const int MoveFileExDelayUntilReboot = 0x4;
        /// <summary>
        /// Three attempts with 500 ms pauses mean a locked file is retried for about one second
        /// (two sleeps) before giving up.
        /// </summary>
        private const int DeleteRetryCount = 3;
        private const int DeleteRetryDelayMs = 500;

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool MoveFileEx(string lpExistingFileName, string lpNewFileName, int dwFlags);

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool RemoveDirectory(string lpPathName);

        public static void DeleteAll(string destDir, bool retryFiles = false) {
            if (string.IsNullOrEmpty(destDir)) return;
            if (!Directory.Exists(destDir)) return;
            DeleteAllRecursive(destDir, retryFiles);
        }

        /// <summary>
        /// Removes dir, then deletes parentDir only if nothing is left in it. A parent that still
        /// holds entries, such as files that were only scheduled for reboot deletion, is scheduled
        /// as well. An error while listing the parent also leads to scheduling.
        /// </summary>
        public static void CleanupDirAndParent(string dir, string parentDir, bool retryFiles = false) {
            if (string.IsNullOrEmpty(dir)) return;

            if (Directory.Exists(dir))
                DeleteAllRecursive(dir, retryFiles);

            if (string.IsNullOrEmpty(parentDir) || !Directory.Exists(parentDir)) return;

            try {
                var entries = Directory.GetFileSystemEntries(parentDir);
                if (entries.Length == 0) {
                    if (!TryDeleteDirectory(parentDir)) {
                        LogFile.Current.Write("Unable to delete empty parent dir: " + parentDir);
                        ScheduleForRebootDelete(parentDir);
                    }
                } else {
                    LogFile.Current.Write("Parent dir not empty after cleanup, scheduling for reboot deletion: " + parentDir);
                    ScheduleForRebootDelete(parentDir);
                }
            } catch (Exception ex) {
                LogFile.Current.Write("CleanupDirAndParent: Unable to check parent dir: " + parentDir + ", Error: " + ex.Message);
                ScheduleForRebootDelete(parentDir);
            }
        }

        /// <summary>
        /// Any failure reading attributes, such as a missing path, is reported as not a reparse
        /// point.
        /// </summary>
        public static bool IsReparsePoint(string path) {
            try {
                var attrs = File.GetAttributes(path);
                return (attrs & FileAttributes.ReparsePoint) == FileAttributes.ReparsePoint;
            } catch (Exception) {
                return false;
            }
        }

        public static bool TryDeleteFile(string file) {
            try {
                File.Delete(file);
                return true;
            } catch (Exception ex) {
                LogFile.Current.Write("Unable to delete file: " + file + ", Error: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Sleeps only between attempts: attempts 0 and 1 are followed by a 500 ms pause, attempt 2
        /// is not. Only the final failure is logged.
        /// </summary>
        public static bool TryDeleteFileWithRetry(string file) {
            for (var attempt = 0; attempt < DeleteRetryCount; attempt++) {
                try {
                    File.Delete(file);
                    return true;
                } catch (Exception) {
                    if (attempt < DeleteRetryCount - 1)
                        Thread.Sleep(DeleteRetryDelayMs);
                }
            }

            LogFile.Current.Write(string.Format("Unable to delete file after {0} attempts: {1}", DeleteRetryCount, file));
            return false;
        }

        /// <summary>
        /// Non-recursive delete, so it fails while any entry remains inside. A null, empty or
        /// missing path counts as already deleted and returns true.
        /// </summary>
        public static bool TryDeleteDirectory(string dir) {
            if (string.IsNullOrEmpty(dir)) return true;
            if (!Directory.Exists(dir)) return true;

            try {
                Directory.Delete(dir, false);
                return true;
            } catch (Exception) {
                return false;
            }
        }

        /// <summary>
        /// Calls the Win32 RemoveDirectory on the link entry itself. The error code is read right
        /// after the failed call, before any other interop call can replace it.
        /// </summary>
        public static bool TryRemoveReparsePoint(string dir) {
            try {
                if (RemoveDirectory(dir)) return true;

                var errorCode = Marshal.GetLastWin32Error();
                LogFile.Current.Write(string.Format("RemoveDirectory failed for reparse point: {0}, Win32 error: {1}", dir, errorCode));
                return false;
            } catch (Exception ex) {
                LogFile.Current.Write("Error removing reparse point: " + dir + ", Error: " + ex.Message);
                return false;
            }
        }

        public static void ScheduleForRebootDelete(string path) {
            try {
                // A false return leaves the path in place; only the Win32 error code is logged,
                // and the caller gets no indication.
                if (MoveFileEx(path, null, MoveFileExDelayUntilReboot)) {
                    LogFile.Current.Write("Scheduled for deletion on reboot (MoveFileEx): " + path);
                } else {
                    var errorCode = Marshal.GetLastWin32Error();
                    LogFile.Current.Write(string.Format("MoveFileEx failed for: {0}, Win32 error: {1}", path, errorCode));
                }
            } catch (DllNotFoundException ex) {
                LogFile.Current.Write("kernel32.dll not found, cannot schedule reboot deletion for: " + path + ", Error: " + ex.Message);
            } catch (EntryPointNotFoundException ex) {
                LogFile.Current.Write("MoveFileEx entry point not found in kernel32.dll for: " + path + ", Error: " + ex.Message);
            } catch (Exception ex) {
                LogFile.Current.Write("Unexpected error calling MoveFileEx for: " + path + ", Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Order matters: subdirectories first, then this directory's own files, then the directory
        /// itself. This way the final non-recursive delete can succeed once everything inside is
        /// gone.
        /// </summary>
        private static void DeleteAllRecursive(string destDir, bool retryFiles) {
            if (string.IsNullOrEmpty(destDir) || !Directory.Exists(destDir)) return;

            foreach (var subDir in Directory.EnumerateDirectories(destDir)) {
                // Reparse points are never recursed into, so the walk does not follow a junction
                // or symbolic link into content outside the tree.
                if (IsReparsePoint(subDir)) {
                    if (!TryRemoveReparsePoint(subDir)) {
                        ScheduleForRebootDelete(subDir);
                    }
                    continue;
                }

                DeleteAllRecursive(subDir, retryFiles);
            }

            foreach (var file in Directory.EnumerateFiles(destDir, "*.*", SearchOption.TopDirectoryOnly)) {
                // A file that cannot be deleted is scheduled for reboot deletion, and the loop
                // carries on with the remaining files.
                var deleted = retryFiles ? TryDeleteFileWithRetry(file) : TryDeleteFile(file);
                if (!deleted) {
                    ScheduleForRebootDelete(file);
                }
            }

            // If anything inside could not be removed, this delete fails and the directory is
            // scheduled for reboot deletion too.
            if (!TryDeleteDirectory(destDir)) {
                ScheduleForRebootDelete(destDir);
            }
        }
    }
}
