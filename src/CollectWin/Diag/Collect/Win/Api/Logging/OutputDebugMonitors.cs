/*
 * Gathers debug-output messages from two monitors, tags each with its process name and window
 * title, writes them in batches to numbered JSON files in a temporary folder, and turns those
 * files into database cache records when collection stops. Both monitors feed AddToQueue, which
 * writes a batch on a background task whenever the queue passes 100 entries. Stop must follow
 * Start: it unhooks the monitors, flushes the remaining messages, waits for all pending writes,
 * then reads every matching file into the caller's list. AddToQueue holds the lock while it
 * touches the per-pid cache and the queue.
 */
using Diag.Database;
using Diag.Database.Models.Win;
using Diag.Lib;
using Diag.Script;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Diag.Collect.Win.Api.Logging
{
    public class OutputDebugMonitors
    {
        /// <summary>
        /// A single shared instance; a second Start or Stop in a row returns without doing
        /// anything.
        /// </summary>
        public static OutputDebugMonitors Current { get; } = new OutputDebugMonitors();
        private const int MaxQueueSize = 100;
        private OutputDebugMonitor _local = new OutputDebugMonitor(true);
        private OutputDebugMonitor _global = new OutputDebugMonitor(false);
        private string _tempDir;
        private const string OutputFileName = "OutputDebugMonitor";
        /// <summary>
        /// Increased atomically by each Write so concurrent batch writers get distinct file names,
        /// e.g. OutputDebugMonitor1.json, then OutputDebugMonitor2.json; Stop does not reset it.
        /// </summary>
        private volatile int _fileCnt;
        /// <summary>
        /// Holds the background batch writes started by AddToQueue so that Stop can wait for every
        /// one of them before reading the files.
        /// </summary>
        private ConcurrentQueue<Task> _tasks = new ConcurrentQueue<Task>();
        private readonly object _lock = new object();
        private volatile bool _isRunning;
        /// <summary>
        /// Maps a pid to the process name and window title found the first time that pid reported,
        /// so the process lookup runs once per pid until Stop clears the map.
        /// </summary>
        private Dictionary<int, WinOutputDebugJson> _processes;
        private Queue<WinOutputDebugJson> _queue;

        class WinOutputDebugJson
        {
            public int Pid { get; set; }
            public string Process { get; set; }
            public string WindowsTitle { get; set; }
            public string Message { get; set; }

            public WinOutputDebugCache Create()
            {
                return new WinOutputDebugCache()
                {
                    Message = Message,
                    Pid = Pid,
                    Process = Process,
                    WindowsTitle = WindowsTitle,
                };
            }
        }

        public void Start(string tempDir)
        {
            lock (_lock)
            {
                if (_isRunning)
                {
                    return;
                }
                else
                {
                    _isRunning = true;
                }
            }
            // These fields are set after the lock is released but before the monitors start, so no
            // handler can run before the dictionary and the queue exist.
            _tempDir = tempDir;
            _processes = new Dictionary<int, WinOutputDebugJson>();
            _queue = new Queue<WinOutputDebugJson>();
            _local.OnOutputDebugMonitor += Local_OnOutputDebugMonitor;
            _global.OnOutputDebugMonitor += Global_OnOutputDebugMonitor;
            _local.Start();
            _global.Start();
        }

        public void Stop(List<IRealmObjectCache> logRealmObjects)
        {
            lock (_lock)
            {
                if (!_isRunning)
                {
                    return;
                }
                else
                {
                    _isRunning = false;
                }
            }
            _local.Stop();
            _global.Stop();
            _local.OnOutputDebugMonitor -= Local_OnOutputDebugMonitor;
            _global.OnOutputDebugMonitor -= Global_OnOutputDebugMonitor;
            _processes.Clear();
            // Whatever is left in the queue is written as one final batch, which may hold fewer
            // than 100 entries.
            var l = new List<WinOutputDebugJson>();
            while (_queue.Count > 0)
            {
                l.Add(_queue.Dequeue());
            }
            if (l.Count > 0)
            {
                Write(l);
            }
            var tasks = new List<Task>();
            while (_tasks.TryDequeue(out Task t))
            {
                tasks.Add(t);
            }

            // Blocks until every queued background write has finished, so AddToDbList only sees
            // complete files.
            Task.WhenAll(tasks).Wait();
            AddToDbList(logRealmObjects);
        }

        private void Global_OnOutputDebugMonitor(int pid, string text)
        {
            AddToQueue(pid, text);
        }

        private void Local_OnOutputDebugMonitor(int pid, string text)
        {
            AddToQueue(pid, text);
        }
        private void AddToQueue(int pid, string text)
        {
            List<WinOutputDebugJson> l;
            lock (_lock)
            {
                if (_processes.TryGetValue(pid, out WinOutputDebugJson process))
                {
                    var w = new WinOutputDebugJson()
                    {
                        Message = text,
                        Pid = pid,
                        Process = process.Process,
                        WindowsTitle = process.WindowsTitle
                    };
                    _queue.Enqueue(w);
                }
                else
                {
                    // For an unseen pid the process is looked up by id. If that throws, for
                    // example because the process has already exited, the message is dropped and
                    // the pid stays uncached, so the next message from that pid tries the lookup
                    // again.
                    try
                    {
                        var p = System.Diagnostics.Process.GetProcessById(pid);
                        process = new WinOutputDebugJson()
                        {
                            Process = p.ProcessName,
                            WindowsTitle = p.MainWindowTitle,
                        };
                        _processes.Add(pid, process);
                        var w = new WinOutputDebugJson()
                        {
                            Message = text,
                            Pid = pid,
                            Process = process.Process,
                            WindowsTitle = process.WindowsTitle
                        };
                        _queue.Enqueue(w);
                    }
                    catch
                    {
                    }
                }
                // Once the queue holds more than 100 entries, the oldest 100 are moved into a new
                // list and written on a background task; e.g. the 101st message triggers a write
                // of messages 1 to 100 and leaves one entry queued.
                if (_queue.Count <= MaxQueueSize)
                {
                    return;
                }
                l = new List<WinOutputDebugJson>();
                for (var i = 0; i < MaxQueueSize; i++)
                {
                    l.Add(_queue.Dequeue());
                }
                var task = Task.Run(() => Write(l));
                _tasks.Enqueue(task);
            }
        }
        private void Write(List<WinOutputDebugJson> list)
        {
            var cnt = Interlocked.Increment(ref _fileCnt);
            var fileName = $"{OutputFileName}{cnt}.json";
            var text = list.ToJsonString();
            File.WriteAllText(Path.Combine(_tempDir, fileName), text);
        }

        private void AddToDbList(List<IRealmObjectCache> logRealmObjects)
        {
            try
            {
                // Reads every file in the temp folder that matches the output name pattern, not
                // only those produced by this run's counter values.
                var files = Directory.GetFiles(_tempDir, $"{OutputFileName}*.json");
                foreach (var file in files)
                {
                    try
                    {
                        var text2 = File.ReadAllText(file);
                        // An empty file produces no records.
                        if (text2.IsNullOrEmpty())
                        {
                            continue;
                        }
                        var d = text2.FromJsonString<List<WinOutputDebugJson>>(version: Json.SystemTextJsonVersion);
                        foreach (var item in d)
                        {
                            logRealmObjects.Add(item.Create());
                        }
                    }
                    catch (Exception e)
                    {
                        // A file that can't be read or parsed becomes an error log entry in the
                        // same list, and the loop still attempts to delete that file.
                        var l = e.CreateLogEntry(cmd: null, new ObjectName(), Database.Models.DalreLin.SdCmdLog.Enums.LogType.Error);
                        logRealmObjects.Add(l);
                    }
                    try
                    {
                        File.Delete(file);
                    }
                    catch (Exception e)
                    {
                        // Delete failures go only to the log file, not to the caller's list.
                        LogFile.Current.Write(e, "while deleting " + file);
                    }
                }
            }
            catch (Exception e)
            {
                // A failure to list the folder itself is reported as a single error entry.
                var l = e.CreateLogEntry(cmd: null, new ObjectName(), Database.Models.DalreLin.SdCmdLog.Enums.LogType.Error);
                logRealmObjects.Add(l);
            }
        }
    }
}
