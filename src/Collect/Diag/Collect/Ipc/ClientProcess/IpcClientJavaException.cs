/*
 * Holds an error's message and exception text, read from the client's output or built locally for
 * timeouts, for wrapping and logging.
 */
using System;
using Diag.Lib;

namespace Diag.Collect.Ipc.ClientProcess
{
    public class IpcClientJavaException
    {
        public string Exception; //for parsing from java - from ipcPacket.Data
        public string Message;

        public override string ToString()
        {
            return string.Format("IpcClientJavaException fields: Message: {0}, Exception: {1} ", Message, Exception);
        }
    }
}
