// Stand-in for the part of the Vanara.PInvoke.AdvApi32 package that this code calls (not served here):
// Event Tracing for Windows session control against advapi32.dll.
using System;
using System.Runtime.InteropServices;

namespace Vanara.PInvoke
{
    public static partial class AdvApi32
    {
        private const string Lib = "advapi32.dll";

        /// <summary>Log file modes of a trace session (EVENT_TRACE_FILE_MODE_* and friends).</summary>
        [Flags]
        public enum LogFileMode : uint
        {
            EVENT_TRACE_FILE_MODE_NONE = 0x00000000,
            EVENT_TRACE_FILE_MODE_SEQUENTIAL = 0x00000001,
            EVENT_TRACE_FILE_MODE_CIRCULAR = 0x00000002,
            EVENT_TRACE_FILE_MODE_APPEND = 0x00000004,
            EVENT_TRACE_FILE_MODE_NEWFILE = 0x00000008,
            EVENT_TRACE_FILE_MODE_PREALLOCATE = 0x00000020,
            EVENT_TRACE_NONSTOPPABLE_MODE = 0x00000040,
            EVENT_TRACE_SECURE_MODE = 0x00000080,
            EVENT_TRACE_REAL_TIME_MODE = 0x00000100,
            EVENT_TRACE_USE_GLOBAL_SEQUENCE = 0x00004000,
            EVENT_TRACE_USE_LOCAL_SEQUENCE = 0x00008000,
            EVENT_TRACE_USE_PAGED_MEMORY = 0x01000000,
        }

        /// <summary>Trace levels (TRACE_LEVEL_*).</summary>
        public enum TRACE_LEVEL : byte
        {
            TRACE_LEVEL_NONE = 0,
            TRACE_LEVEL_CRITICAL = 1,
            TRACE_LEVEL_ERROR = 2,
            TRACE_LEVEL_WARNING = 3,
            TRACE_LEVEL_INFORMATION = 4,
            TRACE_LEVEL_VERBOSE = 5,
        }

        /// <summary>Controls for ControlTrace.</summary>
        public enum EVENT_TRACE_CONTROL : uint
        {
            EVENT_TRACE_CONTROL_QUERY = 0,
            EVENT_TRACE_CONTROL_STOP = 1,
            EVENT_TRACE_CONTROL_UPDATE = 2,
            EVENT_TRACE_CONTROL_FLUSH = 3,
        }

        /// <summary>Handle of a trace session.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct TRACEHANDLE
        {
            private ulong handle;

            public TRACEHANDLE(ulong value) => handle = value;

            public static TRACEHANDLE NULL => new TRACEHANDLE(0);

            public bool IsNull => handle == 0;

            public static implicit operator ulong(TRACEHANDLE h) => h.handle;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct WNODE_HEADER
        {
            public uint BufferSize;
            public uint ProviderId;
            public ulong HistoricalContext;
            public long TimeStamp;
            public Guid Guid;
            public uint ClientContext;
            public uint Flags;
        }

        private const int NameChars = 1024;

        /// <summary>
        /// EVENT_TRACE_PROPERTIES followed in the same block by room for the logger name and the
        /// log file name, as StartTrace and ControlTrace want it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct EVENT_TRACE_PROPERTIES
        {
            public WNODE_HEADER Wnode;
            public uint BufferSize;
            public uint MinimumBuffers;
            public uint MaximumBuffers;
            public uint MaximumFileSize;
            public LogFileMode LogFileMode;
            public uint FlushTimer;
            public uint EnableFlags;
            public int AgeLimit;
            public uint NumberOfBuffers;
            public uint FreeBuffers;
            public uint EventsLost;
            public uint BuffersWritten;
            public uint LogBuffersLost;
            public uint RealTimeBuffersLost;
            public IntPtr LoggerThreadId;
            public uint LogFileNameOffset;
            public uint LoggerNameOffset;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NameChars)]
            private string loggerName;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NameChars)]
            private string logFileName;

            public string LoggerName => loggerName;

            public string LogFileName => logFileName;

            /// <summary>
            /// Properties for a session named <paramref name="loggerName"/> writing to
            /// <paramref name="logFileName"/> (null for none, e.g. to stop a session by name).
            /// </summary>
            public static EVENT_TRACE_PROPERTIES Create(string logFileName, string loggerName)
            {
                var size = Marshal.SizeOf<EVENT_TRACE_PROPERTIES>();
                var nameOffset = (uint) Marshal.OffsetOf<EVENT_TRACE_PROPERTIES>(nameof(loggerName));
                var fileOffset = (uint) Marshal.OffsetOf<EVENT_TRACE_PROPERTIES>(nameof(logFileName));
                return new EVENT_TRACE_PROPERTIES
                {
                    Wnode = new WNODE_HEADER
                    {
                        BufferSize = (uint) size,
                        ClientContext = 1,          // query performance counter clock
                        Flags = 0x00020000,         // WNODE_FLAG_TRACED_GUID
                    },
                    LoggerNameOffset = nameOffset,
                    LogFileNameOffset = logFileName == null ? 0 : fileOffset,
                    loggerName = loggerName ?? string.Empty,
                    logFileName = logFileName ?? string.Empty,
                };
            }
        }

        [DllImport(Lib, EntryPoint = "StartTraceW", CharSet = CharSet.Unicode)]
        public static extern Win32Error StartTrace(ref TRACEHANDLE SessionHandle, string SessionName, ref EVENT_TRACE_PROPERTIES Properties);

        [DllImport(Lib, EntryPoint = "ControlTraceW", CharSet = CharSet.Unicode)]
        public static extern Win32Error ControlTrace(TRACEHANDLE SessionHandle, string SessionName, ref EVENT_TRACE_PROPERTIES Properties, EVENT_TRACE_CONTROL ControlCode);

        [DllImport(Lib, EntryPoint = "StopTraceW", CharSet = CharSet.Unicode)]
        public static extern Win32Error StopTrace(TRACEHANDLE SessionHandle, string SessionName, ref EVENT_TRACE_PROPERTIES Properties);

        [DllImport(Lib)]
        public static extern Win32Error EnableTrace([MarshalAs(UnmanagedType.U4)] bool Enable, uint EnableFlag, TRACE_LEVEL EnableLevel, ref Guid ControlGuid, TRACEHANDLE SessionHandle);
    }
}
