/*
 * Writes timestamped diagnostic lines to a log file in the temp directory, but only when the
 * command line turns logging on. The static constructor reads the arguments once, and the first
 * write creates the file. After that, IsWrite opens the file for append on each message and
 * returns whether the line was written.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Diag.Lib
{
    internal static class CertLogger
    {
        /// <summary>
        /// Logging turns on only when both sd-log and either cert or sfx appear as separate
        /// arguments. For an argument containing vallevan, the text between vallevan and the next
        /// backslash is used as the log file's id.
        /// </summary>
        static CertLogger()
        {
            bool isSdLoggingSet = false;
            bool isCertSfxSet = false;
            var sa = Environment.GetCommandLineArgs();
            foreach (var i in sa)
            {
                // Lowercasing makes every match below case-insensitive, so an argument such as
                // SD-LOG or Cert also counts.
                var s = i.ToLower();
                if (s.Contains(@"vallevan"))
                {
                    int j = s.IndexOf(@"vallevan", StringComparison.InvariantCulture);
                    if (j != -1)
                    {
                        // Example: for c:\x\vallevan123\y, j points at the marker and k at the
                        // backslash after it, so the cut "vallevan123" becomes "123"; with no
                        // later backslash the id stays unset.
                        int k = s.IndexOf('\\', j); ;
                        if (k != -1)
                            _pidStr = s.Substring(j, k - j).Replace(@"vallevan", string.Empty);
                    }
                }
                else
                    switch (s)
                    {
                        case @"sd-log":
                            isSdLoggingSet = true;
                            break;
                        case @"cert":
                        case @"sfx":
                            isCertSfxSet = true; ;
                            break;
                    }
            }
            _isLogging = isSdLoggingSet && isCertSfxSet;
            // This first write also creates the log file, so the file is made only when logging is
            // on.
            IsWrite("Using Pid: " + _pidStr);
        }

        internal static string _pidStr;

        private static bool _isLogging;

        // Writes to log file if logging is enabled.
        internal static bool IsWrite(string message)
        {
            if (!_isLogging)
            {
                return false;
            }
            if (!_isCreated)
            {
                CreateLogFile();
            }
            if (!_isCreated)
            {
                return false;
            }
            try
            {
                // Each message opens, appends and closes the file, so no handle is held between
                // calls; any failure is swallowed and reported as false.
                using (StreamWriter l = File.AppendText(_logfile))
                {
                    Log(logMessage: message, writer: l);
                }
                return true;
            }
            catch
            {
                // Due to concurrency, there could be access issue. We can't do anything about it.
                // Will just skip this logging.
            }
            return false;
        }

        private static bool _isCreated;
        private static string _logfile;

        private static void CreateLogFile()
        {
            _isCreated = false;
            string path = Path.GetTempPath();
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            // Without an id from the arguments, the file is named after the current process id.
            string pid = string.IsNullOrEmpty(_pidStr) ? Process.GetCurrentProcess().Id.ToString() : _pidStr;
            _logfile = Path.Combine(path, ("DalreLin." + pid + ".log"));
            // Set before the version line so the nested IsWrite does not re-enter CreateLogFile;
            // if the temp path was empty the flag stays false and creation is tried again on the
            // next write.
            _isCreated = true;
            try
            {
                IsWrite(string.Format("DalreLin Cert logging version: {0}", Assembly.GetExecutingAssembly().GetName().Version));
            }
            catch
            {
                IsWrite(string.Format("DalreLin Cert logging version:  Unknown"));
            }
        }

        private static void Log(string logMessage, TextWriter writer)
        {
            try
            {
                // Each entry is a timestamp, two spaces and the message, followed by an empty
                // line.
                writer.WriteLine((DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss")) + "  " + logMessage); 
                writer.WriteLine("");
            }
            catch
            {
                // Do nothing;
            }
        }
    }
}
