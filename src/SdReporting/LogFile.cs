/*
 * Appends timestamped lines, each tagged with the calling type and method, to one log file through
 * the shared Current instance. Init or InitIpc sets the file name and whether ordinary writes
 * happen. Write and WriteDebugLine do nothing unless IsWriting is set, while WriteAlways logs
 * regardless. Every path ends in Log, which either appends the line straight to the file with
 * retries or, in queued mode, enqueues it for a background task that drains the queue through
 * WriteQueue. Flush waits for or forces that draining.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Diag.CmdLineCommands;

namespace Diag
{
    public sealed class LogFile
    {
        public const string DalreLinInfo = "DalreLin Info";
        /// <summary>
        /// The lock objects and the version flag are static and shared across instances, while the
        /// queue and settings belong to each instance.
        /// </summary>
        private static readonly object _lock = new object();
        private static readonly object _lockedWrite = new object();
        public static LogFile Current { get; } = new LogFile();
        public string Filename { get; private set; }
        public bool IsWriting { get; set; }
        public bool IsInited { get; private set; }

        private readonly ConcurrentQueue<string> _logEntries = new ConcurrentQueue<string>();
        private Task _logEntriesTask;
        private bool _isEntriesQueued;
        private static bool _isVersioned;

        /// <summary>
        /// Writing is enabled only when an sd-log command is found on the command line. In queued
        /// mode the background task starts here, before Filename is set, but it writes nothing
        /// until an entry is enqueued.
        /// </summary>
        public void Init(string filename, CmdLine cmdLine, bool isEntriesQueued = false)
        {

            _isEntriesQueued = isEntriesQueued;
            if (isEntriesQueued)
            {
                _logEntriesTask = new Task(ProcessQueue);
                _logEntriesTask.Start();
            }

            var logCmdLine = cmdLine.FindCommand<CmdLineStrArg>("sd-log");
            IsWriting = logCmdLine != null;

            Filename = filename;
            IsInited = true;

            Write("Logging Initialized");
        }

        public void InitIpc(string filename, bool isWriting)
        {
            IsWriting = isWriting;
            Filename = filename;
            IsInited = true;

            Write("Logging Initialized from IPC");
        }

        public void Write(Exception e, string message = null, bool isMessageOnly = false)
        {
            if (!IsWriting)
            {
                return;
            }

            // HResult is shown in hex. With isMessageOnly the exception is reduced to its type
            // name and Message, with or without the caller's message; otherwise a non-empty
            // message is put before the full exception text.
            var str = $"HResult: 0x{e.HResult:X}, Exception: {e}";


            if (message.IsNullOrEmpty() && isMessageOnly)
            {
                str = $"HResult: 0x{e.HResult:X}, Exception: {e.GetType().FullName}  message only: {e.Message}";
            }
            else if (isMessageOnly)
            {
                str =
                    $"HResult: 0x{e.HResult:X}, Message: {message}, Exception: {e.GetType().FullName}, message only: {e.Message}";
            }
            else if (!message.IsNullOrEmpty())
            {
                str = $"HResult:  0x{e.HResult:X} , Message: {message}, Exception: {e}";
            }

            Write(str);
        }

        public void WriteDebugLine(Exception e, string message = null, bool isMessageOnly = false)
        {
            if (!IsWriting)
            {
                return;
            }

            // Uses the same layouts as Write(Exception), but HResult is decimal and the line is
            // marked as a debug line.
            var str = $"HResult: {e.HResult}, Exception: {e}";


            if (message.IsNullOrEmpty() && isMessageOnly)
            {
                str = $"HResult: {e.HResult}, Exception message only: {e.Message}";
            }
            else if (isMessageOnly)
            {
                str =
                    $"HResult: {e.HResult}, Message: {message}, Exception message only: {e.Message}";
            } 
            else if (!message.IsNullOrEmpty())
            {
                str = $"HResult: {e.HResult}, Message: {message}, Exception: {e}";
            }

            Log(str, true);
        }

        public void Write(string str)
        {
            if (!IsWriting)
            {
                return;
            }

            Log(str);
        }

        public void WriteDebugLine(string str)
        {
            if (!IsWriting)
            {
                return;
            }

            Log(str, true);
        }

        public void WriteAlways(Exception e, string message = null)
        {
            // Bypasses IsWriting, so it logs even when sd-log was not given.
            WriteAlways(message.IsNullOrEmpty() ? e.ToString() : $"Message: {message}, Exception: {e.ToString()}");
        }

        public void WriteAlways(string str)
        {
            Log(str);
        }

        public void Flush()
        {
            if (!_isEntriesQueued)
            {
                return;
            }

            if (_logEntries.Count == 0)
            {
                return;
            }

            // When the background task is not running, WriteQueue is called once directly.
            // Otherwise the queue is polled every 500 ms, and if it still holds entries after the
            // sixth sleep, about three seconds, WriteQueue is called once.
            if (!(_logEntriesTask?.Status == TaskStatus.Running))
            {
                WriteQueue();
                return;
            }

            var tries = 0;
            while (_logEntries.Count > 0)
            {
                Thread.Sleep(500);
                if (tries++ >= 5)
                {
                    WriteQueue();
                    return;
                }
            }
        }

        private void Log(string str, bool isDebugLine = false)
        {
            // The first Log call writes a version line before anything else. The flag is set
            // before the recursive call so that call skips this step, and if reading or formatting
            // the version throws, an Unknown line is logged instead.
            if (!_isVersioned)
            {
                try
                {
                    _isVersioned = true;
                    var version = Assembly.GetExecutingAssembly().GetName().Version;
                    Log("DalreLin Log version: " + version.ToMinetiaStandard());
                }
                catch
                {
                    Log("DalreLin Log version is Unknown");
                }
            }

            lock (_lock)
            {
                // Frame 1 is Log's caller; when that caller is a LogFile method such as Write, one
                // more frame is skipped so the line names the outside method. Only one level is
                // skipped, so Write(Exception) reaching Log through Write(string) is tagged as
                // LogFile.Write.
                var methodBase = new StackFrame(1).GetMethod();

                var reflectedTypeName = methodBase.ReflectedType?.FullName;
                if (reflectedTypeName == $"{nameof(Diag)}.{nameof(LogFile)}")
                {
                    methodBase = new StackFrame(2).GetMethod();
                }

                var debugLine = isDebugLine ? "\tWRITEDEBUGLINE" : string.Empty;

                // For example: date, long time, a tab, Diag.SdFileTempFolder.Dispose, then a tab
                // and WRITEDEBUGLINE for debug lines only, then a tab and the text.
                var lineToLog = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString() + "\t" + methodBase.ReflectedType?.FullName + "." + methodBase.Name + debugLine + "\t" + str;

                if (_isEntriesQueued)
                {
                    _logEntries.Enqueue(lineToLog);
                }
                else
                {
                    // Makes up to five append attempts, 10 ms apart, each opening and closing the
                    // file; after five failures the line is not written. _lockedWrite keeps these
                    // appends from interleaving with WriteQueue.
                    const int max = 5;
                    for (var tries = 0; tries < max; tries++)
                    {
                        try
                        {
                            
                            lock (_lockedWrite)
                            {
                                using (var writer = TextWriter.Synchronized(File.AppendText(Filename)))
                                {
                                    writer.WriteLine(lineToLog);
                                    writer.Flush();
                                    writer.Close();

                                }
                            }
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

        private void ProcessQueue()
        {
            // Writes one entry per pass through WriteQueue and sleeps a second whenever the queue
            // is empty.
            while (_isEntriesQueued)
            {
                if (_logEntries.Count > 0)
                {
                    WriteQueue();
                }
                else
                {
                    Thread.Sleep(1000);
                }
            }
        }

        private void WriteQueue()
        {
            lock (_lockedWrite)
            {
                try
                {
                    using (var writer = TextWriter.Synchronized(File.AppendText(Filename)))
                    {
                        // Only one entry is dequeued per call, and up to five WriteLine attempts
                        // are made for it.
                        if (_logEntries.TryDequeue(out var str))
                        {
                            const int max = 5;
                            for (var tries = 0; tries < max; tries++)
                            {
                                try
                                {
                                    writer.WriteLine(str);
                                    break;
                                }
                                catch (Exception)
                                {
                                    Thread.Sleep(10);
                                }
                            }
                        }

                        writer.Flush();
                        writer.Close();
                    }
                }
                catch (IOException)
                {
                    // The file may be briefly locked by another writer; the entry stays queued
                    // and is written on a later call.
                    Thread.Sleep(10);
                }
            }
        }
    }
}
