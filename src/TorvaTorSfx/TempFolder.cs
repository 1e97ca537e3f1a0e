/*
 * Manages a private temporary directory with Archive and TraceSessions subfolders and removes it
 * when disposed or finalized. Create wipes and rebuilds the tree, Empty clears its contents, and
 * Detach forgets the path so disposal leaves the files in place. Deletion only touches folders
 * whose path starts with Dir and logs, rather than throws, failures on single files.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace Diag
{
    public sealed class TempFolder : IDisposable
    {
        public string Dir { get; private set; }
        internal const string Archive = "Archive";
        public const string TraceSessions = "TraceSessions";

        public string ArchiveDir => Path.Combine(Dir, Archive);
        public string TraceSessionsDir => Path.Combine(Dir, TraceSessions);

        public TempFolder(string dir)
        {
            Dir = dir;
        }

        // finalizer
        ~TempFolder()
        {
            Dispose();
        }

        public void Create()
        {
            // Existing contents are deleted before the folders are recreated.
            if (string.IsNullOrEmpty(Dir))
                throw new Exception("Cannot create private temp folder.");

            Delete();
            Directory.CreateDirectory(Dir);
            Directory.CreateDirectory(ArchiveDir);
            Directory.CreateDirectory(TraceSessionsDir);
        }

        public void Detach()
        {
            Dir = null;
        }

        public void Empty()
        {
            try
            {
                Delete(Dir, false);
            }
            catch (Exception)
            {
            }
        }

        internal void Delete()
        {
            try
            {
                Delete(Dir);
            }
            catch (Exception)
            {
            }
        }

        private void Delete(string folder, bool delete_root_folder = true)
        {
            // Skips any folder whose path does not start with Dir, ignoring case.
            if (string.IsNullOrEmpty(folder) || !folder.StartsWith(Dir, StringComparison.CurrentCultureIgnoreCase))
                return;

            try
            {
                // Subfolders are removed first so the folder is empty before Directory.Delete; a
                // failure there is swallowed.
                var dirs = Directory.GetDirectories(folder);
                foreach (var dir in dirs)
                    Delete(dir);

                var files = Directory.GetFiles(folder);
                foreach (var file in files)
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch (Exception e)
                    {
                        LogFile.Current.Write(e, "while deleting " + file);
                    }
                }

                if (delete_root_folder)
                    Directory.Delete(folder);
            }
            catch (Exception)
            {
            }
        }

        private static bool IsValidTempDir(string dir)
        {
            // True for a lowercased path ending in temp followed by digits, the shape BuildPath
            // produces for the name Temp.
            return dir != null && Regex.IsMatch(dir.ToLowerInvariant(), "temp[0-9]+$");
        }

        internal void MovePrivateTempFiles(int pid)
        {
        }

        public void Dispose()
        {
            // A detached or already disposed folder is left alone, so Dispose may run twice.
            if (Dir == null)
                return;

            Delete();
            Detach();
        }

        public static string BuildPath(string folder, string name, int pid = 0)
        {
            // A pid of 0 means the current process; folder C:\x, name Temp and pid 42 give
            // C:\x\Temp42.
            var me = pid == 0 ? System.Diagnostics.Process.GetCurrentProcess().Id : pid;
            
            LogFile.Current.Write($"Using Pid: {me}");
            return Path.Combine(folder, name + me);
        }
    }
}
