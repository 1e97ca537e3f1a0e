/*
 * Message envelope for the IPC channel; Json.NET serializes its fields directly, and once data is
 * read, Cmd is replaced by DataCmd.
 */
using Newtonsoft.Json;
using System;

namespace Diag.Collect.Ipc.Server
{
	[Serializable]
	[JsonObject(MemberSerialization.Fields)]
	class IpcPacket
	{
		internal enum CmdType
		{
			KeepAlive,
			Command,
			Cancel,
			Exception,
			Shutdown,
			Started,
			Timeout,
			DataSize,
			Ack,
			CrossRunSpaceCommand,
			CleanupRunSpaces
		}

		internal IpcPacket.CmdType Cmd;
		internal int SessionId;
		internal object Data;
		internal string DataType;
		internal IpcPacket.CmdType DataCmd;
	}
}
