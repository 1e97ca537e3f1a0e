/*
 * Runs the .NET end of a packet protocol with a client process. Packets go to the child's standard
 * input, and replies are read from its standard output on a listener thread. Each request makes an
 * IpcSession whose id travels in the packet. The listener matches each reply to its session by id,
 * stores it, and sets the session's event, which Run and RunStreaming wait on while checking
 * cancellation and timeout. Replies announced by a DataSize packet are acked and parsed off the
 * stream by the session's handler. SendCommand refuses to write until State is Running, so Start
 * must succeed first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Diag.Collect.Ipc.ClientProcess;
using Diag.Collect.Ipc.Server;
using Diag.Lib;
using Newtonsoft.Json;

namespace Diag.Collect.Ipc.Server
{
    // ReSharper disable once ClassWithVirtualMembersNeverInherited.Global
    internal abstract class IpcServer : IIpcServer
    {
        /// <summary>
        /// The constructor sets Starting. Launch and ListenForResponses move it to Running, Failed
        /// or Stopped, and Disconnect sets Stopped.
        /// </summary>
        internal enum IpcState
        {
            Stopped,
            Starting,
            Running,
            Failed,
            Unknown
        }

        #region Constructors

        protected IpcServer()
        {
            // ReSharper disable once VirtualMemberCallInConstructor
            State = IpcState.Starting;
        }

        #endregion

        internal IpcState State { get; set; }

        protected abstract IpcFormatter IpcFormatter { get; }

        public abstract IpcClientProcess IpcClientProcess { get; }

        /// <summary>
        /// Set by ListenForResponses after its first read from the client, whether or not that read
        /// succeeded, and waited on by IpcClientProcess.Launch.
        /// </summary>
        private readonly ManualResetEvent _StartedEvent = new ManualResetEvent(false);

        public IpcPacket Run(object data, string dataType, CancellationToken token, int timeoutMs)
        {
            var method = new ObjectName().ToString();
            // Waiting in slices lets cancellation and timeout be checked between waits, and a
            // timeoutMs below 2000 shrinks the slice. The timeout is checked only after a slice,
            // so a timeoutMs of 5000 times out at about 6000 ms, after the third 2-second wait. A
            // timeoutMs of zero or less disables the timeout, leaving only cancellation.
            var waitMs = 2000; // wait for completion event for 2 seconds and then check token
            if (timeoutMs > 0 && timeoutMs < waitMs) waitMs = timeoutMs;
            var session = new IpcSession();
            // The session must exist before the send, so that a fast reply can be matched to it by
            // id.
            SendCommand(new IpcPacket { SessionId = session.Id, Cmd = IpcPacket.CmdType.Command, Data = data, DataType = dataType, DataCmd = IpcPacket.CmdType.Command });
            var watch = Stopwatch.StartNew();
            while (!session.CompletedEvent.WaitOne(waitMs))
            {
                if (token.IsCancellationRequested)
                {
                    return RunTimedOut(session, watch, timeoutMs, true);
                }
                if (timeoutMs > 0 && watch.ElapsedMilliseconds > timeoutMs)
                {
                    return RunTimedOut(session, watch, timeoutMs, false);
                }
            }

            LogFile.Current.Write("Received Ipc Cmd from IpcClient for session: " + session.Id);
            return session.Result;
        }

        /// <summary>
        /// Sends Cancel for the session and returns a synthesized Timeout packet rather than
        /// throwing, so Run's caller must check Cmd.
        /// </summary>
        private IpcPacket RunTimedOut(IpcSession session, Stopwatch watch, int timeoutMs, bool isCanceled)
        {
            var message = isCanceled ? "was canceled" : "timed out";
            LogFile.Current.Write($".Net code {message}.  Sending Ipc Cancel Cmd to IpcClient for session: {session.Id}");
            SendCommand(new IpcPacket { SessionId = session.Id, Cmd = IpcPacket.CmdType.Cancel });
            return new IpcPacket
            {
                SessionId = session.Id,
                Cmd = IpcPacket.CmdType.Timeout,
                Data = isCanceled ? $"Canceled after waiting {watch.ElapsedMilliseconds} ms for command completed event" :
                $"Timeout at: {watch.ElapsedMilliseconds}, ms (parameter value: {timeoutMs} ) waiting for command completed event"
            };
        }

        public void RunStreaming<TCol, TRow>(object data, string dataType, Action<List<TCol>> process_columns, Action<TRow> process_row, CancellationToken token, int timeoutMs = 30000)
        {
            var method = new ObjectName().ToString();
            var session = new IpcSession();
            var processed_rows = 0;
            // The handler is attached before the send. When the client's DataSize packet arrives,
            // ReadNextIpcPacket finds the handler on the session and runs StreamData on the
            // listener thread, so process_columns and process_row also run on that thread.
            session.ResponseDataHandler = delegate (JsonTextReader jsonreader)
            {
                StreamData<TCol, TRow>(jsonreader, process_columns, delegate (TRow row)
                {
                    process_row(row);
                    processed_rows++;
                });
            };

            SendCommand(new IpcPacket { SessionId = session.Id, Cmd = IpcPacket.CmdType.Command, Data = data, DataType = dataType, DataCmd = IpcPacket.CmdType.Command });
            var watch = Stopwatch.StartNew();
            var waitMs = 2000; // wait for completion event for 2 seconds and then check token
            if (timeoutMs > 0 && timeoutMs < waitMs) waitMs = timeoutMs;
            var last_processed_rows = processed_rows;
            // Cancellation and timeout are acted on only in slices where no new rows arrived. Rows
            // arriving in every slice keep the call going past timeoutMs, and the timeout fires
            // only once the stream stalls.
            while (!session.CompletedEvent.WaitOne(waitMs))
            {
                // if some rows came in, no problem - test later
                if (processed_rows <= last_processed_rows)
                {
                    // Unlike Run, the streaming form sends Cancel and then throws
                    // OperationCanceledException or TimeoutException.
                    if (token.IsCancellationRequested)
                    {
                        LogFile.Current.Write(".Net code was canceled.  Sending Ipc Cancel Cmd to IpcClient for streaming session: " + session.Id);
                        SendCommand(new IpcPacket { SessionId = session.Id, Cmd = IpcPacket.CmdType.Cancel });
                        throw new OperationCanceledException("User canceled");
                    }
                    if (timeoutMs > 0 && watch.ElapsedMilliseconds > timeoutMs)
                    {
                        LogFile.Current.Write(".Net code timed out.  Sending Ipc Cancel Cmd to IpcClient for streaming session: " + session.Id);
                        SendCommand(new IpcPacket { SessionId = session.Id, Cmd = IpcPacket.CmdType.Cancel });
                        throw new TimeoutException($"Timeout at: {watch.ElapsedMilliseconds}, ms (parameter value: {timeoutMs} ) waiting for command completed event");
                    }

                }
                last_processed_rows = processed_rows;
            }

            var result = session.Result;
            // Exception data is an IpcClientJavaException when ReadNextIpcPacket built it, and
            // otherwise JSON text to deserialize. A Timeout from the client becomes a
            // JavaException, and Command means success. Anything else, including the Shutdown
            // packet left by ShutdownAllSessions, throws ApplicationException.
            switch (result.Cmd)
            {
                case IpcPacket.CmdType.Exception:
                    throw new JavaException(result.Data as IpcClientJavaException ?? JsonConvert.DeserializeObject<IpcClientJavaException>(result.Data.ToString()));//java exception
                case IpcPacket.CmdType.Timeout://from java process
                    var e = new TimeoutException(".Net timed out");
                    LogFile.Current.Write(e.ToString());
                    throw new JavaException(new IpcClientJavaException { Message = e.Message, Exception = e.ToString() });
                case IpcPacket.CmdType.Command:
                    break;
                default:
                    var msg = $"Invalid command was returned. Cmd={result.Cmd}, DataType={result.DataType}, Data={result.Data}";
                    LogFile.Current.Write(msg);
                    throw new ApplicationException(msg);
            }
        }

        /// <summary>
        /// Expects the shape {"Columns":[...],"Rows":[{...},...]}. The column list is deserialized
        /// in one piece and given to process_columns. Rows are then deserialized one object at a
        /// time and passed on, so the whole row set is never held here. Null rows are counted but
        /// skipped, and progress is logged every 1000 rows.
        /// </summary>
        private void StreamData<TCol, TRow>(JsonTextReader reader, Action<List<TCol>> process_columns, Action<TRow> process_row)
        {
            var serializer = new JsonSerializer();
            StreamExpectNext(reader, JsonToken.StartObject, null, false);
            StreamExpectNext(reader, JsonToken.PropertyName, "Columns");
            StreamExpectNext(reader, JsonToken.StartArray);
            process_columns(serializer.Deserialize<List<TCol>>(reader));
            // jsonreader is now at EndArray for the Columns list, so StreamExpectNext must advance before testing
            StreamExpectNext(reader, JsonToken.PropertyName, "Rows");
            StreamExpectNext(reader, JsonToken.StartArray);
            var processed_rows = 0;
            // An error while reading rows is logged and rethrown. The rows already processed
            // stay, and the caller sees the error.
            try
            {
                // jsonreader is now at StartArray for the Rows list, so it must advance before testing
                while (reader.Read() && reader.TokenType == JsonToken.StartObject)
                {
                    var row = serializer.Deserialize<TRow>(reader);
                    if (row != null)
                    {
                        process_row(row);
                    }
                    processed_rows++;
                    if (processed_rows % 1000 == 0)
                    {
                        LogFile.Current.Write("Processed " + processed_rows + " rows");
                    }
                }
            }
            catch (Exception ex)
            {
                LogFile.Current.Write("Processed " + processed_rows + " rows before exception: " + ex.ToString());
                throw;
            }
            StreamExpectNext(reader, JsonToken.EndObject);
        }

        /// <summary>
        /// Reads one token when must_advance is true or the current token isn't the expected type.
        /// It then requires that type and, when token_value is given, that value, comparing
        /// reader.Value as text. Either mismatch throws InvalidOperationException naming what was
        /// found.
        /// </summary>
        private void StreamExpectNext(JsonTextReader reader, JsonToken token_type, string token_value = null, bool must_advance = true)
        {
            if (must_advance || reader.TokenType != token_type) reader.Read();
            if (reader.TokenType != token_type)
            {
                throw new InvalidOperationException("Error: unexpected token type " + reader.TokenType + " when " + token_type + " was expected");
            }
            if (token_value != null)
            {
                if (token_value != (reader.Value ?? "").ToString())
                {
                    throw new InvalidOperationException("Error: unexpected token value " + (reader.Value ?? "(null)") + " when " + token_value + " was expected");
                }
            }
        }
        /// <summary>
        /// Launches only from Starting, the constructor's state, so a repeated call after success,
        /// failure or stop does nothing. The call blocks until the listener sets the event or the
        /// launch timeout passes.
        /// </summary>
        public void Start()
        {
            if (State == IpcState.Starting)
                IpcClientProcess.Launch(this, _StartedEvent);
        }

        internal void Disconnect()
        {
            try
            {
                // The Shutdown packet carries SessionId 0, which IpcSession never issues because
                // its ids start at 1. A send failure, including the throw when State isn't
                // Running, is only logged.
                SendCommand(new IpcPacket { Cmd = IpcPacket.CmdType.Shutdown });
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
            }
            State = IpcState.Stopped;
            LogFile.Current.Write(string.Empty);
            IpcClientProcess?.Dispose();
        }

        /// <summary>
        /// Runs on the thread that IpcClientProcess.Launch starts. The first packet must be
        /// Started; anything else stops the server, and the event is set either way so Launch
        /// needn't wait out its timeout. After that, replies are routed to their sessions,
        /// KeepAlive is only logged, and other types are ignored. When a read fails, every pending
        /// session is finished with a Shutdown packet so no waiter stays blocked.
        /// </summary>
        internal void ListenForResponses()
        {
            try
            {
                IpcPacket ipcPacket;
                if (ReadNextIpcPacket(out ipcPacket) && ipcPacket.Cmd == IpcPacket.CmdType.Started)
                //RunSpaceClient just sends this command to avoid any delay in starting the process
                {
                    State = IpcState.Running;
                    _StartedEvent.Set();
                }
                else
                {
                    var errMsg = ipcPacket == null ? "ipcPacket is NULL" : "ipcPacket.Cmd=" + ipcPacket.Cmd;
                    LogFile.Current.Write("Stopped IpcServer due to ReadNextIpcPacket() error: " + errMsg);
                    State = IpcState.Stopped;
                    _StartedEvent.Set();
                    return;
                }
                State = IpcState.Running;
                _StartedEvent.Set();
                while (ReadNextIpcPacket(out ipcPacket))
                {
                    switch (ipcPacket.Cmd)
                    {
                        case IpcPacket.CmdType.KeepAlive:
                            LogFile.Current.Write("Received Keepalive from IpcClient");
                            break;
                        case IpcPacket.CmdType.Command:
                        case IpcPacket.CmdType.CrossRunSpaceCommand:
                        case IpcPacket.CmdType.CleanupRunSpaces:
                        case IpcPacket.CmdType.Exception:
                        case IpcPacket.CmdType.Timeout:
                            HandleIpcPacketsFromClient(ipcPacket);
                            break;
                    }
                }
            }
            catch (Exception exception)
            {
                LogFile.Current.Write(exception);
            }

            ShutdownAllSessions();
            LogFile.Current.Write("Stopped IpcServer as shutting down");
            State = IpcState.Stopped;
        }

        /// <summary>
        /// Removes and completes every registered session, setting Result before the event so that
        /// a woken waiter reads the Shutdown packet.
        /// </summary>
        private void ShutdownAllSessions()
        {
            foreach (var session in IpcSession.RemoveAll())
            {
                session.Result = new IpcPacket { Cmd = IpcPacket.CmdType.Shutdown };
                session.CompletedEvent.Set();
            }
        }

        private void HandleIpcPacketsFromClient(IpcPacket ipcPacket)
        {
            // Removing makes each session one-shot: a reply for an id that is no longer
            // registered, or never was, is dropped.
            var session = IpcSession.Remove(ipcPacket.SessionId);
            if (session == null)
            {
                return;
            }
            session.Result = ipcPacket;
            session.CompletedEvent.Set();
        }


        /// <summary>
        /// Returns true with the next packet, or false with null when deserialization yields null
        /// or throws; false ends the listener loop. A DataSize packet starts a streamed reply and
        /// is acked. If its session has a handler and the formatter supplies a streaming reader,
        /// the data is read here, on the listener thread. The packet is then rewritten into an
        /// ordinary reply with Cmd set to DataCmd, or to Exception on error.
        /// </summary>
        private bool ReadNextIpcPacket(out IpcPacket ipcPacket)
        {
            try
            {
                ipcPacket = IpcFormatter.Deserialize<IpcPacket>(IpcClientProcess.StandardOutput);

                // normal (non-data) request
                if (ipcPacket == null || ipcPacket.Cmd != IpcPacket.CmdType.DataSize)
                {
                    return ipcPacket != null;
                }

                // this is a streaming response, so initialize streaming
                // ack the DataSize cmd
                SendCommand(new IpcPacket { Cmd = IpcPacket.CmdType.Ack, SessionId = ipcPacket.SessionId });

                // get session and data format for this client request
                var session = IpcSession.Find(ipcPacket.SessionId);
                if (session != null && session.ResponseDataHandler != null)
                {
                    // get a specialized JsonTextReader (could be BSON, etc.)
                    var jsonreader = IpcFormatter.GetStreamingDeserializer(IpcClientProcess.StandardOutput);
                    if (jsonreader != null)
                    {
                        // read and process a stream of data - this is synchronous for now as all input is from StandardOutput
                        try
                        {
                            // An error sent as streamed data is read as an IpcClientJavaException
                            // and stored in Data, where RunStreaming expects to find it.
                            if (ipcPacket.DataCmd == IpcPacket.CmdType.Exception)
                            {
                                ipcPacket.Data = new JsonSerializer().Deserialize<IpcClientJavaException>(jsonreader);
                                ipcPacket.Cmd = IpcPacket.CmdType.Exception;
                                return true;
                            }
                            session.ResponseDataHandler(jsonreader);
                        }
                        catch (Exception ex)
                        {
                            // A failure in the handler, such as a StreamData token mismatch or a
                            // throw from a row callback, becomes an Exception reply for the
                            // session rather than ending the listener.
                            LogFile.Current.Write("Exception caught out of ResponseDataHandler: " + ex);
                            ipcPacket.Cmd = IpcPacket.CmdType.Exception;
                            ipcPacket.Data = new IpcClientJavaException { Message = ex.Message, Exception = ex.ToString() };
                            return true;
                        }

                        // signal completion event with status (OK there may not be any data)
                        ipcPacket.Cmd = ipcPacket.DataCmd;
                        ipcPacket.Data = "";
                        return true;
                    }
                }

                // Without a handler or streaming reader, the formatter's other Deserialize
                // overload is given the DataSize packet and this server. Its result is returned as
                // the read packet.
                ipcPacket = IpcFormatter.Deserialize<IpcPacket>(IpcClientProcess.StandardOutput, ipcPacket, this);
                return true;
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex.Message);
            }

            ipcPacket = null;
            return false;
        }

        /// <summary>
        /// The lock on the formatter keeps packets written by Run callers and the listener's acks
        /// from interleaving on standard input. Flush pushes each packet to the child at once.
        /// </summary>
        public void SendCommand(IpcPacket ipcPacket)
        {
            if (State != IpcState.Running)
            {
                throw new InvalidOperationException("Client process is not running.");
            }

            lock (IpcFormatter)
            {
                var clientProcessStandardInput = IpcClientProcess.StandardInput.BaseStream;

                IpcFormatter.Serialize(clientProcessStandardInput, ipcPacket);

                clientProcessStandardInput.Flush();
            }
        }
    }
}
