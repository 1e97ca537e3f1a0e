/*
 * Listens on a named pipe from a background accept thread and hands each accepted connection to
 * the thread pool. Each connection is served once: the client process is identified, one framed
 * JSON request is read, a per-operation rate limit is applied, the request is passed to the
 * IBrokerDispatcher, and one response is written before the pipe is disconnected. A "liveness"
 * request skips rate limiting and dispatch and holds its connection open until shutdown. Dispose
 * cancels the shared shutdown token, connects a probe client to unblock the pending accept, and
 * waits a bounded time for the accept thread to exit.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Pipes;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using Diag.Sandbox;

namespace BriroZa.Sandbox
{
    /// <summary>
    /// The host side of the sandbox bridge. A connection is served only when its
    /// client is the contained viewer process, identified by the pipe client's
    /// process id, and the server bounds both concurrency and per-operation rate.
    /// </summary>
    internal sealed class BrokerServer : IDisposable
    {
        /// <summary>Upper bound on the number of pipe instances that may exist at once.</summary>
        private const int MaxServerInstances = 8;
        /// <summary>Upper bound on host operations per second per operation name.</summary>
        private const int RateLimitPerSecond = 10;
        /// <summary>Bound on the number of distinct operation names tracked for rate limiting,
        /// so an adversarial stream of unique names cannot grow the table without limit.</summary>
        private const int MaxRateWindows = 64;

        private readonly string _pipeName;
        private readonly SecurityIdentifier _containerSid;
        private readonly SecurityIdentifier _ownerSid;
        private readonly IBrokerDispatcher _dispatcher;
        /// <summary>
        /// Connections from this process, including the probe Dispose makes, are refused by
        /// comparing against this id.
        /// </summary>
        private readonly uint _ownProcessId = (uint)Process.GetCurrentProcess().Id;
        private readonly object _rateLock = new object();
        /// <summary>
        /// Holds one window per distinct operation name, compared ordinally. Access goes through
        /// _rateLock because connections are served on several pool threads at once.
        /// </summary>
        private readonly Dictionary<string, RateWindow> _rateWindows = new Dictionary<string, RateWindow>(StringComparer.Ordinal);
        private readonly CancellationTokenSource _shutdown = new CancellationTokenSource();

        private Thread _acceptThread;
        private bool _disposed;
        /// <summary>
        /// Zero only until the first pipe instance exists; CreatePipe uses it to choose
        /// FirstPipeInstance.
        /// </summary>
        private int _instancesCreated;

        internal BrokerServer(string pipeName, SecurityIdentifier containerSid, SecurityIdentifier ownerSid, IBrokerDispatcher dispatcher)
        {
            if (string.IsNullOrEmpty(pipeName)) throw new ArgumentException("pipeName is required", "pipeName");
            _pipeName = pipeName;
            _containerSid = containerSid ?? throw new ArgumentNullException("containerSid");
            _ownerSid = ownerSid ?? throw new ArgumentNullException("ownerSid");
            _dispatcher = dispatcher ?? throw new ArgumentNullException("dispatcher");
        }

        internal string PipeName
        {
            get
            {
                return _pipeName;
            }
        }

        internal void Start()
        {
            // The first instance is created on the caller's thread, so a creation failure, such as
            // the name already existing, is thrown out of Start instead of being lost inside the
            // accept thread.
            NamedPipeServerStream first = CreatePipe();
            _acceptThread = new Thread(() => AcceptLoop(first)) { IsBackground = true, Name = "SandboxBrokerAccept" };
            _acceptThread.Start();
            Diag.LogFile.Current.Write(string.Format("Sandbox broker listening on pipe '{0}'.", _pipeName));
        }

        private void AcceptLoop(NamedPipeServerStream firstInstance)
        {
            NamedPipeServerStream next = firstInstance;
            while (!_shutdown.IsCancellationRequested)
            {
                NamedPipeServerStream pipe = null;
                try
                {
                    // The first pass reuses the instance made by Start, and every later pass
                    // creates a fresh one.
                    pipe = next ?? CreatePipe();
                    next = null;
                    // Blocks until a client connects; Dispose's probe connection is what wakes it
                    // at shutdown.
                    pipe.WaitForConnection();
                    // A connection arriving after shutdown is taken to be the probe, so it is
                    // discarded without being served.
                    if (_shutdown.IsCancellationRequested)
                    {
                        SafeDispose(pipe);
                        break;
                    }
                    NamedPipeServerStream accepted = pipe;
                    // Ownership passes to the pool callback; clearing the local keeps the catch
                    // blocks from disposing a stream that is being served.
                    pipe = null;
                    ThreadPool.QueueUserWorkItem(delegate (object _)
                    {
                        ServeConnection(accepted);
                    });
                }
                catch (ObjectDisposedException)
                {
                    SafeDispose(pipe);
                    break;
                }
                catch (Exception ex)
                {
                    SafeDispose(pipe);
                    if (_shutdown.IsCancellationRequested) break;
                    Diag.LogFile.Current.Write(ex, "Sandbox broker accept failed", false);
                    // Waits 250 ms before retrying, for example when the instance limit is
                    // reached, and returns early if shutdown is signalled during the wait.
                    if (_shutdown.Token.WaitHandle.WaitOne(250)) break;
                }
            }
        }

        private NamedPipeServerStream CreatePipe()
        {
            var security = new PipeSecurity();
            // Only the owner and container SIDs receive allow entries. The owner additionally gets
            // CreateNewInstance, which is needed to add further server instances.
            security.AddAccessRule(new PipeAccessRule(_ownerSid,
                PipeAccessRights.ReadData | PipeAccessRights.WriteData | PipeAccessRights.CreateNewInstance |
                PipeAccessRights.ReadExtendedAttributes | PipeAccessRights.WriteExtendedAttributes | PipeAccessRights.ReadAttributes | PipeAccessRights.WriteAttributes |
                PipeAccessRights.ReadPermissions | PipeAccessRights.Synchronize, AccessControlType.Allow));
            // The container needs only to talk through the connected channel; it must not be
            // able to create instances or rewrite the ACL, so no WriteDac/CreateNewInstance.
            security.AddAccessRule(new PipeAccessRule(_containerSid,
                PipeAccessRights.ReadData | PipeAccessRights.WriteData | PipeAccessRights.ReadExtendedAttributes | PipeAccessRights.WriteExtendedAttributes | PipeAccessRights.ReadAttributes | PipeAccessRights.WriteAttributes |
                PipeAccessRights.ReadPermissions | PipeAccessRights.Synchronize, AccessControlType.Allow));

            // The first instance must create the pipe name itself, so a pipe of the same
            // name that already exists makes the broker fail instead of joining it.
            PipeOptions options = _instancesCreated == 0
                ? PipeOptions.FirstPipeInstance
                : PipeOptions.None;
            // At most eight instances of this name can exist at once, so a ninth concurrent
            // creation fails and is handled by the accept loop's retry path.
            NamedPipeServerStream created = NamedPipeServerStreamAcl.Create(_pipeName, PipeDirection.InOut,
                MaxServerInstances, PipeTransmissionMode.Byte, options, 0, 0, security,
                System.IO.HandleInheritability.None, (PipeAccessRights)0);
            // The counter is incremented only after a successful create, so a failed first attempt
            // still uses FirstPipeInstance on retry.
            _instancesCreated++;
            return created;
        }

        /// <summary>
        /// Deny-by-default client identification. A connection is trusted only when the
        /// pipe client is not this process and its process id matches the contained
        /// viewer's, waiting a bounded time for that id to be published.
        /// </summary>
        private bool ClientIsTrusted(NamedPipeServerStream pipe)
        {
            uint clientPid;
            if (!SandboxNative.GetNamedPipeClientProcessId(pipe.SafePipeHandle, out clientPid))
            {
                Diag.LogFile.Current.WriteAlways(string.Format(
                    "Could not identify the broker client (win32 error {0}); dropping the connection.",
                    Marshal.GetLastWin32Error()));
                return false;
            }
            // A connection from this process, such as the shutdown probe, is refused silently
            // without a log entry.
            if (clientPid == _ownProcessId)
            {
                return false;
            }
            // This can hold a pool thread for up to 30 seconds while the contained process's id is
            // still unknown.
            if (!_dispatcher.WaitForInnerProcessId(InnerPidPublishTimeout))
            {
                Diag.LogFile.Current.WriteAlways("A client connected before the contained process's id was known; dropping the connection.");
                return false;
            }
            uint expected = _dispatcher.InnerProcessId;
            if (clientPid != expected)
            {
                Diag.LogFile.Current.WriteAlways(string.Format(
                    "Broker connection from process {0} refused - the contained viewer is process {1}.", clientPid, expected));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Bounds how long ClientIsTrusted waits for the dispatcher to publish the contained
        /// process id.
        /// </summary>
        private static readonly TimeSpan InnerPidPublishTimeout = TimeSpan.FromSeconds(30);

        private void ServeConnection(NamedPipeServerStream pipe)
        {
            try
            {
                // An untrusted client gets no response; the finally block disconnects and disposes
                // its pipe.
                if (!ClientIsTrusted(pipe))
                {
                    return;
                }

                // Exactly one message is read per connection. A null result is treated as the
                // client ending without a request, so nothing is sent back.
                string json = BrokerFraming.ReadMessage(pipe);
                if (json == null)
                {
                    return;
                }

                BrokerRequest request = BrokerJson.Deserialize<BrokerRequest>(json);
                if (request == null || string.IsNullOrEmpty(request.Op))
                {
                    // The reply carries a null op and request id because none could be read from
                    // the request.
                    WriteResponse(pipe, Fail(null, null, "Malformed request."));
                    return;
                }

                // The liveness channel carries no operations; it is held open
                // until the broker shuts down.
                if (string.Equals(request.Op, "liveness", StringComparison.Ordinal))
                {
                    // liveness connection — hold the channel open until dispose
                    Diag.LogFile.Current.Write("Sandbox broker liveness channel opened by the inner process.");
                    // This blocks a pool thread until Dispose cancels the token, after which the
                    // finally block closes the channel.
                    _shutdown.Token.WaitHandle.WaitOne();
                    return;
                }

                // request from the contained process
                Diag.LogFile.Current.Write(string.Format("Sandbox broker received op '{0}'.", request.Op));

                // The rate limit is applied only to real operations, after the liveness check and
                // before the handler runs.
                if (!TryConsumeRateToken(request.Op))
                {
                    Diag.LogFile.Current.WriteAlways(string.Format("Sandbox broker rate-limited op '{0}'.", request.Op));
                    WriteResponse(pipe, Fail(request.Op, request.RequestId, "Rate limit exceeded."));
                    return;
                }

                BrokerResponse response;
                try
                {
                    // A handler that returns null or throws still yields a failure response, so
                    // every dispatched request gets a reply.
                    response = _dispatcher.Dispatch(request.Op, json)
                        ?? Fail(request.Op, request.RequestId, "No response from handler.");
                }
                catch (Exception ex)
                {
                    Diag.LogFile.Current.Write(ex, string.Format("Sandbox broker op '{0}' threw", request.Op), false);
                    response = Fail(request.Op, request.RequestId, "The operation failed.");
                }

                // Id and op are copied from the request, overriding whatever the handler set, so
                // the reply always matches what the client sent.
                response.RequestId = request.RequestId;
                response.Op = request.Op;
                WriteResponse(pipe, response);
            }
            catch (Exception ex)
            {
                Diag.LogFile.Current.Write(ex, "Sandbox broker connection failed", false);
            }
            finally
            {
                try
                {
                    // Disconnect errors are ignored so the pipe is always disposed.
                    if (pipe.IsConnected) pipe.Disconnect();
                }
                catch (Exception)
                {
                }
                SafeDispose(pipe);
            }
        }

        /// <summary>
        /// Serialization and write errors are logged rather than propagated, so a client that has
        /// gone away does not fail the connection handler.
        /// </summary>
        private static void WriteResponse(System.IO.Stream pipe, BrokerResponse response)
        {
            try
            {
                string json = BrokerJson.Serialize(response);
                BrokerFraming.WriteMessage(pipe, json);
            }
            catch (Exception ex)
            {
                Diag.LogFile.Current.Write(ex, "Sandbox broker could not write a response", false);
            }
        }

        private static BrokerResponse Fail(string op, string requestId, string error)
        {
            return new BrokerResponse { Ok = false, Error = error, RequestId = requestId, Op = op };
        }

        /// <summary>
        /// RateWindow is a struct: TryGetValue returns a copy, so any change must be written back
        /// into the dictionary.
        /// </summary>
        private struct RateWindow
        {
            public DateTime Start;
            public int Count;
        }

        /// <summary>
        /// Uses a fixed one-second window per operation name. For example, ten calls between 0 and
        /// 0.5 s are allowed, an eleventh at 0.6 s is refused, and a call at 1.0 s starts a new
        /// window with a count of 1. Entries are never removed, so once 64 names are known, every
        /// new name is refused.
        /// </summary>
        private bool TryConsumeRateToken(string op)
        {
            DateTime now = DateTime.UtcNow;
            lock (_rateLock)
            {
                RateWindow window;
                bool exists = _rateWindows.TryGetValue(op, out window);
                if (!exists && _rateWindows.Count >= MaxRateWindows)
                {
                    // Refuse to track yet another distinct operation name once the
                    // table is full — a hostile peer must not grow it without limit.
                    Diag.LogFile.Current.WriteAlways(string.Format("Sandbox broker refused op '{0}': too many distinct operation names.", op));
                    return false;
                }
                if (!exists || (now - window.Start) >= TimeSpan.FromSeconds(1))
                {
                    _rateWindows[op] = new RateWindow { Start = now, Count = 1 };
                    return true;
                }
                if (window.Count >= RateLimitPerSecond)
                {
                    return false;
                }
                window.Count++;
                _rateWindows[op] = window;
                return true;
            }
        }

        /// <summary>
        /// Accepts null and swallows disposal errors so it can be used from catch and finally
        /// blocks.
        /// </summary>
        private static void SafeDispose(NamedPipeServerStream pipe)
        {
            if (pipe == null) return;
            try
            {
                pipe.Dispose();
            }
            catch (Exception)
            {
            }
        }

        public void Dispose()
        {
            // Makes repeated Dispose calls do nothing.
            if (_disposed) return;
            _disposed = true;
            // Cancellation must precede the probe, so the woken accept loop sees shutdown and
            // discards the probe connection.
            _shutdown.Cancel();

            // Wake a blocked WaitForConnection so the accept thread can exit.
            try
            {
                using (var probe = new NamedPipeClientStream(".", _pipeName, PipeDirection.InOut))
                {
                    // Waits at most 250 ms. If no instance is waiting, the connect fails and the
                    // error is ignored.
                    probe.Connect(250);
                }
            }
            catch (Exception)
            {
            }

            if (_acceptThread != null)
            {
                // The join is bounded to two seconds; the thread is a background thread, so it
                // cannot keep the process alive if it is still running.
                _acceptThread.Join(TimeSpan.FromSeconds(2));
                _acceptThread = null;
            }

            _shutdown.Dispose();
            Diag.LogFile.Current.Write("Sandbox broker stopped.");
        }
    }
}
