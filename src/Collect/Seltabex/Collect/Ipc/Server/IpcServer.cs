/*
 * Keeps one lazily created server per concrete type T behind a lock; reading Current creates a new
 * one when none exists or the old one is Failed or Unknown, and Dispose detaches the instance
 * under the lock before disconnecting it.
 */
using System.Collections.Concurrent;
using System.IO.Pipes;

namespace Diag.Collect.Ipc.Server
{
	abstract class IpcServer<T> : IpcServer where T : IpcServer, new()
	{
		static T _Instance;

		static readonly object _SingletonMutex = new object();

		internal static IIpcServer Current => _Current;
		static T _Current
		{
			get
			{
				lock (_SingletonMutex)
				{
					if (_Instance == null || _Instance.State == IpcState.Failed || _Instance.State == IpcState.Unknown)
					{
						string stateName = _Instance == null ? "NULL instance" : _Instance.State.ToString();
						LogFile.Current.Write("IpcServer.Current.get: Starting : IpcServer due to state: " + stateName);
						_Instance = new T();
					}
					return _Instance;
				}
			}
		}

		private static void Dispose()
		{
			T tmp = null;
			lock (_SingletonMutex)
			{
				// take the instance out under the lock
				tmp = _Instance;
				_Instance = null;
			}
			// Disconnect runs outside the lock, so a concurrent Current read is not blocked and
			// creates a fresh instance.
			if (tmp != null)
			{
				if (tmp.State == IpcState.Running || tmp.State == IpcState.Starting)
					tmp.Disconnect();
			}
		}
	}
}
