using System;
using System.IO.MemoryMappedFiles;
using System.Text;
using System.Threading;
using Diag.Lib;

namespace Diag.Collect.Win.Api.Logging
{
    /// <summary>Text one process passed to OutputDebugString.</summary>
    public delegate void OutputDebugMonitorHandler(int pid, string text);

    /// <summary>
    /// Receives what processes write with OutputDebugString, as a debugger would: through the
    /// DBWIN_BUFFER shared memory and its DBWIN_BUFFER_READY / DBWIN_DATA_READY events, either of
    /// this session (local) or of session 0 (global, the Global\ objects services write to).
    /// Only one receiver per namespace gets the text; while another debugger monitor holds the
    /// objects, this one still opens them and shares the messages with it.
    /// </summary>
    public sealed class OutputDebugMonitor : IDisposable
    {
        private const int BufferSize = 4096;

        private readonly string _prefix;
        private readonly object _lock = new object();
        private MemoryMappedFile _buffer;
        private EventWaitHandle _bufferReady;
        private EventWaitHandle _dataReady;
        private ManualResetEvent _stop;
        private Thread _thread;

        public OutputDebugMonitor(bool isLocal)
        {
            _prefix = isLocal ? string.Empty : @"Global\";
        }

        /// <summary>Raised on the monitor's own thread for each message.</summary>
        public event OutputDebugMonitorHandler OnOutputDebugMonitor;

        public void Start()
        {
            lock (_lock)
            {
                if (_thread != null)
                    return;

                try
                {
                    _buffer = MemoryMappedFile.CreateOrOpen(_prefix + "DBWIN_BUFFER", BufferSize);
                    _bufferReady = new EventWaitHandle(false, EventResetMode.AutoReset, _prefix + "DBWIN_BUFFER_READY");
                    _dataReady = new EventWaitHandle(false, EventResetMode.AutoReset, _prefix + "DBWIN_DATA_READY");
                    _stop = new ManualResetEvent(false);
                    _thread = new Thread(Run) { IsBackground = true, Name = "OutputDebugMonitor " + _prefix };
                    _thread.Start();
                }
                catch (Exception e)
                {
                    // Creating Global\ objects needs the create-global-objects right; without it
                    // only the local monitor runs.
                    LogFile.Current.Write(e);
                    Close();
                }
            }
        }

        private void Run()
        {
            try
            {
                using (var view = _buffer.CreateViewAccessor(0, BufferSize, MemoryMappedFileAccess.Read))
                {
                    var handles = new WaitHandle[] { _dataReady, _stop };
                    var bytes = new byte[BufferSize - sizeof(int)];

                    _bufferReady.Set();
                    while (WaitHandle.WaitAny(handles) == 0)
                    {
                        // The buffer holds the writer's process id followed by its NUL-ended text.
                        var pid = view.ReadInt32(0);
                        view.ReadArray(sizeof(int), bytes, 0, bytes.Length);
                        var length = Array.IndexOf(bytes, (byte) 0);
                        var text = Encoding.Default.GetString(bytes, 0, length < 0 ? bytes.Length : length);

                        try
                        {
                            OnOutputDebugMonitor?.Invoke(pid, text.TrimEnd('\r', '\n'));
                        }
                        catch (Exception e)
                        {
                            LogFile.Current.Write(e);
                        }

                        _bufferReady.Set();
                    }
                }
            }
            catch (Exception e)
            {
                LogFile.Current.Write(e);
            }
        }

        public void Stop()
        {
            Thread thread;
            lock (_lock)
            {
                thread = _thread;
                _stop?.Set();
            }

            thread?.Join(TimeSpan.FromSeconds(5));

            lock (_lock)
            {
                Close();
            }
        }

        private void Close()
        {
            _thread = null;
            _buffer?.Dispose();
            _buffer = null;
            _bufferReady?.Dispose();
            _bufferReady = null;
            _dataReady?.Dispose();
            _dataReady = null;
            _stop?.Dispose();
            _stop = null;
        }

        public void Dispose() => Stop();
    }
}
