/*
 * Tracks one outstanding request: a process-wide id, the reply packet, an event set when the reply
 * is in, and an optional handler for streamed data. Each new instance registers itself in a static
 * map under a lock, so the listener thread can find it by id. Remove and RemoveAll take sessions
 * out as they are completed.
 */
using System.Collections.Generic;
using System.Threading;
using Newtonsoft.Json;

namespace Diag.Collect.Ipc.Server
{
    internal class IpcSession
    {
        #region Static, Thread-Safe Session ID Creation

        private static int _SessionId;

        #endregion

        internal int Id { get; private set; }

        internal IpcPacket Result { get; set; }

        internal ManualResetEvent CompletedEvent { get; private set; }

        internal System.Action<JsonTextReader> ResponseDataHandler { get; set; }

        #region Session Map Management

        private static readonly Dictionary<int, IpcSession> _Sessions = new Dictionary<int, IpcSession>();

        private static readonly object _SessionsLock = new object();

        #endregion

        #region Constructors

        internal IpcSession()
        {
            // Refuses once the counter reaches int.MaxValue, so the increment below never wraps to
            // a negative id.
            if (_SessionId > int.MaxValue - 1)
            {
                throw new System.ArithmeticException("Too many instances created.");
            }

            // Interlocked gives distinct ids across threads. The first id is 1, so 0 never names a
            // session.
            Id = Interlocked.Increment(ref _SessionId);
            CompletedEvent = new ManualResetEvent(false);

            lock (_SessionsLock)
            {
                _Sessions.Add(Id, this);
            }
        }

        #endregion
        #region Session Management

        /// <summary>
        /// Looks up without removing, so the session can still be completed later through Remove.
        /// </summary>
        internal static IpcSession Find(int id)
        {
            lock (_SessionsLock)
            {
                return _Sessions.TryGetValue(id, out IpcSession session)
                    ? session
                    : null;
            }
        }

        /// <summary>
        /// Returns null for an unknown id.
        /// </summary>
        internal static IpcSession Remove(int id)
        {
            lock (_SessionsLock)
            {
                IpcSession session;

                if (_Sessions.TryGetValue(id, out session))
                {
                    _Sessions.Remove(id);
                }

                return session;
            }
        }

        /// <summary>
        /// Snapshots the values before removing them, so the dictionary isn't changed while it is
        /// being enumerated.
        /// </summary>
        internal static List<IpcSession> RemoveAll()
        {
            lock (_SessionsLock)
            {
                var sessions = new List<IpcSession>();

                foreach (var keyValuePair in _Sessions)
                {
                    sessions.Add(keyValuePair.Value);
                }

                foreach (var session in sessions)
                {
                    _Sessions.Remove(session.Id);
                }

                return sessions;
            }
        }

        #endregion
    }
}
