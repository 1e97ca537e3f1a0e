/*
 * Contract for an IPC server tied to a client process. It can be started, can send packets, and
 * can run a request either for one reply packet or streamed through callbacks for columns and
 * rows.
 */
using System.Threading;

namespace Diag.Collect.Ipc.Server
{
    using ClientProcess;
    using System;
    using System.Collections.Generic;

    internal interface IIpcServer
    {
        IpcClientProcess IpcClientProcess { get; }
        IpcPacket Run(object data, string dataType, CancellationToken token, int timeoutMs);

        void RunStreaming<TCol, TRow>(object data,
            string dataType,
            Action<List<TCol>> process_columns,
            Action<TRow> process_row,
            CancellationToken token,
            int timeoutMs = 30000);

        void Start();
        void SendCommand(IpcPacket ipcPacket);
    }
}
