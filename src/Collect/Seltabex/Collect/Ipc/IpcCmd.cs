/*
 * Routes IPC commands through a shared server. IpcCmd holds an IIpcServer and forwards
 * single-response and streamed calls to it unchanged. IpcCmdJava binds to the shared Java server,
 * configuring and starting it during construction. IpcProcesses keeps a process-wide registry of
 * client processes so they can be stopped together.
 */
using Diag.Collect.Ipc.ClientProcess;
using Diag.Collect.Ipc.Jdbc;
using Diag.Collect.Ipc.Server;
using Diag.Lib;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Diag.Collect.Ipc
{
	public abstract class IpcCmd
	{
		private ObjectName _CreatedBy;
		private readonly IIpcServer _IpcServer;

		internal IpcCmd(IIpcServer ipcServer)
		{
			_IpcServer = ipcServer;
			_CreatedBy = new ObjectName();
		}

		internal IpcPacket Run(object data, string dataType, CancellationToken token, int timeoutMs = 30000)
		{
			return _IpcServer.Run(data, dataType, token, timeoutMs);
		}

		internal void RunStreaming<TCol, TRow>(object data, string dataType, System.Action<List<TCol>> process_columns, System.Action<TRow> process_row,
			CancellationToken token, int timeoutMs = 30000)
		{
			_IpcServer.RunStreaming<TCol, TRow>(data, dataType, process_columns, process_row, token, timeoutMs);
        }
	}

	public abstract class IpcCmdJava : IpcCmd
	{
		/// <summary>
		/// The base constructor runs first, so the command already holds the shared server. The
		/// JDBC settings are applied before Start. The cast throws if that server's client process
		/// is not the Java kind.
		/// </summary>
		protected IpcCmdJava(JdbcSettingsDotNet jdbcSettingsDotNet) : base(IpcServer<IpcServerJava>.Current)
		{
			((IpcClientProcessJava)IpcServer<IpcServerJava>.Current.IpcClientProcess).SetJava(jdbcSettingsDotNet);
			IpcServer<IpcServerJava>.Current.Start();
		}
	}

	public class IpcProcesses
	{
		private static int _id;

        private static ConcurrentDictionary<int, IpcClientProcess> _ipcClientProcesses = new ConcurrentDictionary<int, IpcClientProcess>();

		public static IpcProcesses Current { get; } = new IpcProcesses();
        internal void Add(IpcClientProcess ipcClientProcess)
		{
			// Interlocked.Increment yields 1, 2, 3 and so on across threads, so each key is new
			// and TryAdd does not collide.
			var id = Interlocked.Increment(ref _id);
			_ipcClientProcesses.TryAdd(id, ipcClientProcess);
		}

		public void StopAll()
		{
			foreach (var item in _ipcClientProcesses)
				item.Value.Stop();

			_ipcClientProcesses.Clear();
		}
	}
}
