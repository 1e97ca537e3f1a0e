/*
 * Reads the machine's IPv4 and IPv6 TCP and UDP endpoint tables. Each public Get calls GetTable
 * with a protocol and an address family. GetTable fetches the raw table from iphlpapi, growing its
 * buffer and retrying as needed, and copies every row into one of the four row structs. The
 * structs' properties turn the raw address and port fields into IPAddress values and port numbers.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace Diag.Collect.Win.Api
{
	/// <summary>
	/// The TCP and UDP endpoint tables of the machine with the owning process of each endpoint, as
	/// iphlpapi's GetExtendedTcpTable and GetExtendedUdpTable return them. Each Get gives null when the
	/// table can't be read.
	/// </summary>
	internal static class Network
	{
		/// <summary>
		/// Address family and table class values as iphlpapi takes them; TCP asks for the owner-pid
		/// table of every state, UDP for the owner-pid table.
		/// </summary>
		private const int AF_INET = 2;
		private const int AF_INET6 = 23;
		private const int TCP_TABLE_OWNER_PID_ALL = 5;
		private const int UDP_TABLE_OWNER_PID = 1;
		private const int NO_ERROR = 0;
		private const int ERROR_INSUFFICIENT_BUFFER = 122;

		[DllImport("iphlpapi.dll", SetLastError = true)]
		private static extern int GetExtendedTcpTable(IntPtr pTcpTable, ref int pdwSize, bool bOrder, int ulAf, int tableClass, uint reserved);

		[DllImport("iphlpapi.dll", SetLastError = true)]
		private static extern int GetExtendedUdpTable(IntPtr pUdpTable, ref int pdwSize, bool bOrder, int ulAf, int tableClass, uint reserved);

		/// <summary>Port in the low word of the DWORD, network byte order.</summary>
		private static ushort Port(uint port) => (ushort)(((port & 0xFF) << 8) | ((port >> 8) & 0xFF));

		/// <summary>
		/// Field order and sizes must match the native owner-pid row, since PtrToStructure reads
		/// rows by sequential layout: 24 bytes here, with the state first.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct TcpRow4
		{
			public uint state;
			public uint localAddr;
			public uint localPort;
			public uint remoteAddr;
			public uint remotePort;
			public int owningPid;

			public IPAddress LocalAddress => new IPAddress(localAddr);
			/// <summary>
			/// A stored port of 0x5000 has its two low bytes swapped to (0x00 &lt;&lt; 8) | 0x50 =
			/// 80; the high word is ignored.
			/// </summary>
			public ushort LocalPort => Port(localPort);
			public IPAddress RemoteAddress => new IPAddress(remoteAddr);
			public ushort RemotePort => Port(remotePort);
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct TcpRow6
		{
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
			public byte[] localAddr;
			public uint localScopeId;
			public uint localPort;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
			public byte[] remoteAddr;
			public uint remoteScopeId;
			public uint remotePort;
			/// <summary>
			/// In the IPv6 row the state comes after both addresses, unlike TcpRow4; the scope ids
			/// go into IPAddress, so link-local addresses keep their zone.
			/// </summary>
			public uint state;
			public int owningPid;

			public IPAddress LocalAddress => new IPAddress(localAddr, localScopeId);
			public ushort LocalPort => Port(localPort);
			public IPAddress RemoteAddress => new IPAddress(remoteAddr, remoteScopeId);
			public ushort RemotePort => Port(remotePort);
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct UdpRow4
		{
			public uint localAddr;
			public uint localPort;
			public int owningPid;

			public IPAddress LocalAddress => new IPAddress(localAddr);
			public ushort LocalPort => Port(localPort);
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct UdpRow6
		{
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
			public byte[] localAddr;
			public uint localScopeId;
			public uint localPort;
			public int owningPid;

			public IPAddress LocalAddress => new IPAddress(localAddr, localScopeId);
			public ushort LocalPort => Port(localPort);
		}

		public static TcpRow4[] GetAllTcp4() => GetTable<TcpRow4>(true, AF_INET);
		public static TcpRow6[] GetAllTcp6() => GetTable<TcpRow6>(true, AF_INET6);
		public static UdpRow4[] GetAllUdp4() => GetTable<UdpRow4>(false, AF_INET);
		public static UdpRow6[] GetAllUdp6() => GetTable<UdpRow6>(false, AF_INET6);

		/// <summary>
		/// The table is a DWORD row count followed by the rows; the buffer is grown while the call
		/// reports it too small (endpoints come and go between calls).
		/// </summary>
		private static T[] GetTable<T>(bool isTcp, int addressFamily) where T : struct
		{
			var size = 0;
			var buffer = IntPtr.Zero;
			try
			{
				// The first call passes no buffer and a size of 0, so it reports
				// ERROR_INSUFFICIENT_BUFFER with the needed size; the buffer is then allocated and
				// the call repeated, up to five calls before giving up with null.
				for (var attempt = 0; attempt < 5; attempt++)
				{
					var result = isTcp
						? GetExtendedTcpTable(buffer, ref size, true, addressFamily, TCP_TABLE_OWNER_PID_ALL, 0)
						: GetExtendedUdpTable(buffer, ref size, true, addressFamily, UDP_TABLE_OWNER_PID, 0);

					if (result == NO_ERROR && buffer != IntPtr.Zero)
					{
						var count = Marshal.ReadInt32(buffer);
						var rowSize = Marshal.SizeOf<T>();
						var rows = new T[count];
						for (var i = 0; i < count; i++)
							rows[i] = Marshal.PtrToStructure<T>(buffer + 4 + i * rowSize);
						return rows;
					}

					// Any other error ends with null; NO_ERROR while no buffer exists yet is
					// handled like a size report, so a buffer is still allocated.
					if (result != ERROR_INSUFFICIENT_BUFFER && !(result == NO_ERROR && buffer == IntPtr.Zero))
						return null;

					if (buffer != IntPtr.Zero) Marshal.FreeHGlobal(buffer);
					buffer = Marshal.AllocHGlobal(size);
				}

				return null;
			}
			finally
			{
				// PtrToStructure has already copied each row into managed memory, so the returned
				// rows do not depend on the buffer freed here.
				if (buffer != IntPtr.Zero) Marshal.FreeHGlobal(buffer);
			}
		}
	}
}
