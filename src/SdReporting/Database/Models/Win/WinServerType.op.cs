/*
 * Defines a uint-backed flags enum of server-type bits, nested in Enums under WinServerType. Each
 * member is a single bit except SV_TYPE_ALL, so members combine with bitwise OR; for example,
 * SV_TYPE_WORKSTATION | SV_TYPE_SERVER gives 0x3.
 */
using System;

namespace Diag.Database.Models.Win
{
	public sealed partial class WinServerType
	{
		// ReSharper disable UnusedAutoPropertyAccessor.Global
		public class Enums
		{
			/// <summary>
			/// [Flags] makes ToString list the set member names, so 0x3 prints as
			/// "SV_TYPE_WORKSTATION, SV_TYPE_SERVER".
			/// </summary>
			[Flags]
			public enum SvType : uint
			{
				SV_TYPE_WORKSTATION = 0x00000001,
				SV_TYPE_SERVER = 0x00000002,
				SV_TYPE_SQLSERVER = 0x00000004,
				SV_TYPE_DOMAIN_CTRL = 0x00000008,
				SV_TYPE_DOMAIN_BAKCTRL = 0x00000010,
				SV_TYPE_TIME_SOURCE = 0x00000020,
				SV_TYPE_AFP = 0x00000040,
				SV_TYPE_NOVELL = 0x00000080,
				SV_TYPE_DOMAIN_MEMBER = 0x00000100,
				SV_TYPE_PRINTQ_SERVER = 0x00000200,
				SV_TYPE_DIALIN_SERVER = 0x00000400,
				SV_TYPE_XENIX_SERVER = 0x00000800,
				/// <summary>
				/// Has the same 0x800 value as the member above, so both names denote one bit and
				/// compare equal.
				/// </summary>
				SV_TYPE_SERVER_UNIX = 0x00000800,
				SV_TYPE_NT = 0x00001000,
				SV_TYPE_WFW = 0x00002000,
				SV_TYPE_SERVER_MFPN = 0x00004000,
				SV_TYPE_SERVER_NT = 0x00008000,
				SV_TYPE_POTENTIAL_BROWSER = 0x00010000,
				SV_TYPE_BACKUP_BROWSER = 0x00020000,
				SV_TYPE_MASTER_BROWSER = 0x00040000,
				SV_TYPE_DOMAIN_MASTER = 0x00080000,
				SV_TYPE_SERVER_OSF = 0x00100000,
				SV_TYPE_SERVER_VMS = 0x00200000,
				SV_TYPE_WINDOWS = 0x00400000,
				SV_TYPE_DFS = 0x00800000,
				SV_TYPE_CLUSTER_NT = 0x01000000,

				SV_TYPE_TERMINALSERVER = 0x02000000,
				SV_TYPE_CLUSTER_VS_NT = 0x04000000,

				SV_TYPE_DCE = 0x10000000,
				SV_TYPE_ALTERNATE_XPORT = 0x20000000,
				SV_TYPE_LOCAL_LIST_ONLY = 0x40000000,
				/// <summary>
				/// The top bit, 0x80000000, exceeds int.MaxValue, which is why the enum's
				/// underlying type is uint.
				/// </summary>
				SV_TYPE_DOMAIN_ENUM = 0x80000000,

				/// <summary>
				/// All 32 bits are set, so a bitwise AND of this value with any member returns that
				/// member.
				/// </summary>
				SV_TYPE_ALL = 0xFFFFFFFF
			}
		}
	}
}
