/*
 * A single shared LogFile (Current) appends tab-separated lines to one file, each stamped with the
 * local date and time and the calling method. InitValleVanLog decides from the command line
 * whether to log and builds the file name, then Init stores the name and turns writing on; InitIpc
 * sets both directly from values it is given. Write and WriteDebugLine do nothing while IsWriting
 * is false, WriteAlways writes regardless, and every path ends in Log, which opens, appends and
 * closes the file under a static lock. LogFileDebug is a separate static writer that appends raw
 * text to its own Filename.
 */
using System;
using System.IO;
using System.Threading;
using Diag.CmdLineCommands;
using Diag.Lib;

namespace Diag
{
    public sealed class LogFile
    {
        private static readonly object _lock = new();
        public static LogFile Current { get; } = new LogFile();

        /// <summary>
        /// Null until Init or InitIpc runs; a line logged before that makes File.AppendText throw
        /// on each of its five attempts, and the line is dropped.
        /// </summary>
        public string Filename { get; private set; }

        /// <summary>
        /// Gates only Write and WriteDebugLine; the WriteAlways overloads ignore it.
        /// </summary>
        public bool IsWriting { get; set; }

        public bool IsInited { get; private set; }

        /// <summary>
        /// Static, so the version line is written once per process, not once per file or per
        /// instance.
        /// </summary>
        private static bool _isVersioned;

        public void InitValleVanLog(string baseDir, CmdLine cmdLine, string projectName)
        {
            var log = cmdLine.FindCommand<CmdLineStrArg>("sd-log");
            // Logging starts only when sd-log is given the value "sfx". If sd-log is not
            // registered at all, this returns as well, because the comparison with null fails.
            if (log?.IsPresent == false || log?.CmdLineValue != "sfx")
                return;

            var reboot = cmdLine.FindCommand<CmdLineSdReboot>("sd-reboot");

            // The pid of sd-reboot, or 0 when that command is absent, is passed with baseDir and
            // "projectName." to TempFolder.BuildPath, and ".log" is appended to whatever path it
            // returns.
            var pid = reboot?.IsPresent == true ? reboot.Pid : 0;
            var filename = TempFolder.BuildPath(baseDir, projectName + ".", pid) + ".log";
            
            Current.Init(filename, cmdLine);
            // Runs after Init has set Filename and IsWriting, so this line and the argument dump
            // below are not skipped by the IsWriting check.
            Write($"Commandline: projectName: {projectName}, Arg0IfStripped: {cmdLine.Arg0IfStripped}, SafeCommandLine: {cmdLine.SafeCommandLine}");
            cmdLine.WriteArgs();
        }

        private void Init(string filename, CmdLine cmdLine)
        {
            var log = cmdLine.FindCommand<CmdLineStrArg>("sd-log");
            if (log?.IsPresent == true && log.Value == "sfx")
                IsWriting = true;
            
            // Writing is always enabled here, regardless of the check above.
            IsWriting = true;
            Filename = filename;
            IsInited = true;
            Write("Logging Initialized");
        }

        /// <summary>
        /// Unlike Init, the caller's isWriting flag is kept, so with false even the "Logging
        /// Initialized from IPC" line below is skipped.
        /// </summary>
        public void InitIpc(string filename, bool isWriting)
        {
            IsWriting = isWriting;
            Filename = filename;
            IsInited = true;
            Write("Logging Initialized from IPC");
        }

        #region Write to logfile

        public void Write(Exception e, string message = null)
        {
            if (!IsWriting)
                return;

            Write(StringExtensions.IsNullOrEmpty(message) ? e.ToString() : $"Message: {message}, Exception: {e}");
        }

        /// <summary>
        /// Builds the same text as Write(Exception, string), but Log marks it as a debug line,
        /// which adds "\tDEBUGLINE" after the caller name.
        /// </summary>
        public void WriteDebugLine(Exception e, string message = null)
        {
            if (!IsWriting)
                return;

            Log(StringExtensions.IsNullOrEmpty(message) ? e.ToString() : $"Message: {message}, Exception: {e}", true);
        }

        public void Write(string str)
        {
            if (!IsWriting)
                return;

            Log(str);
        }

        public void WriteDebugLine(string str)
        {
            if (!IsWriting)
                return;

            Log(str, true);
        }

        /// <summary>
        /// Ignores IsWriting, so this text is written even when the other Write methods would skip
        /// it, as long as Filename is set.
        /// </summary>
        public void WriteAlways(Exception e, string message = null)
        {
            WriteAlways(StringExtensions.IsNullOrEmpty(message) ? e.ToString() : $"Message: {message}, Exception: {e}");
        }

        public void WriteAlways(string str)
        {
            Log(str);
        }

        #endregion

        private void Log(string str, bool isDebugLine = false)
        {
            // The flag is set before the recursive call so that the version line is logged exactly
            // once and recursion stops.
            if (!_isVersioned)
            {
                try
                {
                    // This should occur only on the first invocation of Log
                    //
                    _isVersioned = true;
                    Log("DalreLin Sfx Log version: " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToMinetiaStandard());
                }
                catch
                {
                    // _isVersioned is already true here, so this fallback call does not try to
                    // read the version again.
                    Log("DalreLin Sfx Log version is Unknown");
                }
            }
            lock (_lock)
            {
                // Frame 1 is the method that called Log, normally one of the Write overloads; for
                // the version line it is Log itself, because Log calls itself.
                var method = new System.Diagnostics.StackFrame(1).GetMethod();

                // do not log the caller of Log, log the caller of the Write
                if (method.ReflectedType?.FullName == "Diag.Log")
                    method = new System.Diagnostics.StackFrame(2).GetMethod();

                var suffix = isDebugLine ? "\tDEBUGLINE" : string.Empty;

                // Example: Write("Logging Initialized") called from Init gives "<short date> <long
                // time>\tDiag.LogFile.Write\tLogging Initialized", with date and time in the
                // current culture's formats.
                var buf = DateTime.Now.ToShortDateString() + ' ' + DateTime.Now.ToLongTimeString() + '\t' +
                          method.ReflectedType?.FullName + '.' + method.Name + suffix + '\t' + str;

                // sometime we have issue opening logfile, let us retry
                // https://stackoverflow.com/questions/33041230/using-streamwriter-on-a-shared-log-file
                for (var i = 0; i < 5; i++)
                {
                    try
                    {
                        // File.AppendText creates the file if it is missing, and the file is
                        // opened and closed for every line, so no handle stays open between lines.
                        using var file = TextWriter.Synchronized(File.AppendText(Filename));
                        file.WriteLine(buf);
                        file.Flush();
                        file.Close();
                        break;
                    }
                    catch (Exception)
                    {
                        Thread.Sleep(10);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Filename must be set before the first Write, or every attempt fails and the text is dropped.
    /// Lines get no timestamp or caller name, and IsWriting is not checked.
    /// </summary>
    public static class LogFileDebug
    {
        public static string Filename;
        private static readonly object _lock = new();
        public static void Write(string str)
        {
            lock (_lock)
            {

                // sometime we have issue opening logfile, let us retry
                // https://stackoverflow.com/questions/33041230/using-streamwriter-on-a-shared-log-file
                for (var i = 0; i < 5; i++)
                {
                    try
                    {
                        using var file = TextWriter.Synchronized(File.AppendText(Filename));
                        file.WriteLine(str);
                        file.Flush();
                        file.Close();
                        break;
                    }
                    catch (Exception)
                    {
                        // Waits 500 ms after each failed attempt, so one Write can hold the lock
                        // for about 2.5 s before the text is dropped.
                        Thread.Sleep(500);
                    }
                }
            }
        }
    }

}
