using Diag.Database;
using Diag.Database.Models;
using Diag.Lib;
using Diag.Script;
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Security.Principal;

namespace Diag.Collect.Win.Api
{
	/// <summary>
	/// Collects network connections and then process details, and reports the first status that is
	/// not Ok.
	/// </summary>
	public class SystemConnections : DbWriteCmd
	{
		public override string NameSpace
		{
			get
			{
				return new ObjectName().Namespace;
			}
		}

		public override Unique Unique
		{
			get
			{
				return Unique.None;
			}
		}

		protected override string InitialTitle
		{
			get
			{
				return "Collecting Network Connections";
			}
		}

		/// <summary>
		/// Every caller on the stack must hold unmanaged-code permission, or a SecurityException is
		/// raised before the body runs.
		/// </summary>
		[SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
		protected override CmdResult OnExecute(UserData userData, Message message)
		{
			NetConnections netConnections = new NetConnections(this).Run(this, message);
			message.SetTitle("Collecting Process Information");
			ProcessAll processAll = null;
			// Process details are collected only after connections succeed, so a connection
			// failure leaves processAll null.
			if (netConnections.Status == Status.Ok)
			{
				processAll = new ProcessAll(this).Run(userData.DbConfig, message, userData.DbConfig.PlatformId);
			}
			// Priority of the result: both Ok gives Ok, otherwise the connection status wins, then
			// the process status.
			if (netConnections.Status == Status.Ok && processAll != null && processAll.Status == Status.Ok)
			{
				return CmdResult.Ok(null);
			}
			if (netConnections.Status != Status.Ok)
			{
				return new CmdResult(netConnections.Status, "Status from NetConnections");
			}
			if (processAll != null)
			{
				return new CmdResult(processAll.Status, "Status from ProcessAll");
			}
			// Reached only when the connection step was Ok and Run returned null.
			return new CmdResult(Status.Error, "NetConnections was Ok, but ProcessAll was null");
		}
	}
}

namespace Diag.Collect.Win.Api
{
	internal class PingTestIps
	{
		private Diag.Reports.Msft.Os.Findings.InternetConnection.ValidIpChecker _validIpChecker;

		public PingTestIps(Diag.Reports.Msft.Os.Findings.InternetConnection.ValidIpChecker validIpChecker)
		{
			this._validIpChecker = validIpChecker;
		}

		public PingTestIps Create(Diag.Database.Models.Network.NetNic netNic, NicIps nicIps)
		{
			return this;
		}
	}
}

namespace Diag.Collect.Win.Api
{
	internal class Win32ProcessInfo
	{
		public string Name { get; set; }

		public long ParentProcessId { get; set; }

		public string ParentProcessName { get; set; }

		public string CommandLine { get; set; }

		/// <summary>
		/// ParentProcessName is not set here and stays null until assigned.
		/// </summary>
		public Win32ProcessInfo(string name, long parentProcessId, string commandLine)
		{
			this.Name = name;
			this.ParentProcessId = parentProcessId;
			this.CommandLine = commandLine;
		}
	}
}

namespace Diag.Collect.Win.Api
{
	/// <summary>Calls from the OS.</summary>
	public static class OsApi
	{
		/// <summary>Retrieves information about the current operating system.</summary>
		/// <param name="version">If <paramref name="version" />.<c>dwOSVersionInfoSize</c> is set to 148, the operating system can populate an <see cref="T:Diag.Collect.Win.Api.OsApi.OSVERSIONINFO" /> structure, but cannot populate the extended portion found in <see cref="T:Diag.Collect.Win.Api.OsApi.OSVERSIONINFOEX" />.</param>
		/// <returns>
		///   <see langword="true" /> if the operation succeeds; otherwise, <see langword="false" />.</returns>
		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern bool GetVersionEx(ref OsApi.OSVERSIONINFO version);

		/// <summary>Retrieves information about the current operating system.</summary>
		/// <param name="version">If <paramref name="version" />.<c>dwOSVersionInfoSize</c> is set to 156, the operating system populates an <see cref="T:Diag.Collect.Win.Api.OsApi.OSVERSIONINFO" /> structure, and does populate the extended portion found in <see cref="T:Diag.Collect.Win.Api.OsApi.OSVERSIONINFOEX" />.</param>
		/// <returns>
		///   <see langword="true" /> if the operation succeeds; otherwise, <see langword="false" />.</returns>
		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern bool GetVersionEx(ref OsApi.OSVERSIONINFOEX version);

		/// <summary>Retrieves the specified system metric or system configuration setting.</summary>
		/// <param name="nIndex">System metric or configuration setting to be retrieved.</param>
		/// <returns>If the function succeeds, the return value is the requested system metric or configuration flag; if the function fails, the return value is 0.</returns>
		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern int GetSystemMetrics(int nIndex);

		/// <summary>
		/// Length is pointer-sized so it matches SIZE_T in both 32- and 64-bit processes.
		/// Overlapping source and destination ranges are allowed.
		/// </summary>
		[DllImport("kernel32.dll")]
		internal static extern void RtlMoveMemory(IntPtr Destination, IntPtr Source, IntPtr Length);

		/// <summary>Initiates shutdown or restart of all processes on the system.</summary>
		/// <param name="uFlags">
		///   <para>Shutdown options. This parameter can be a combination of the following values. If you specify an invalid combination, the function fails and returns zero. For more information, see the Remarks section.</para>
		///   <para>When using this parameter, you must specify one of the following values:</para>
		///   <list type="table">
		///     <listheader>
		///       <term />
		///       <description>
		///         <para>Value</para>
		///         <para>Meaning</para>
		///       </description>
		///     </listheader>
		///     <item>
		///       <term>
		///         <strong>EWX_LOGOFF</strong>
		///         <c>0x00000000</c>
		///       </term>
		///       <description>Shuts down all processes running in the logon session of the process that called the <strong>ExitWindowsEx</strong> function. Then it logs the user off.</description>
		///     </item>
		///     <item>
		///       <term>
		///         <strong>EWX_POWEROFF</strong>
		///         <c>0x00000008</c>
		///       </term>
		///       <description>Shuts down the system and turns off the power. The system must support the power-off feature.<para>The calling process must have the <strong>SE_SHUTDOWN_NAME</strong> privilege. For more information, see the following Remarks section.</para></description>
		///     </item>
		///     <item>
		///       <term>
		///         <strong>EWX_REBOOT</strong>
		///         <c>0x00000002</c>
		///       </term>
		///       <description>Shuts down the system and then restarts the system.<para>The calling process must have the <strong>SE_SHUTDOWN_NAME</strong> privilege. For more information, see the following Remarks section.</para></description>
		///     </item>
		///     <item>
		///       <term>
		///         <strong>EWX_SHUTDOWN</strong>
		///         <c>0x00000001</c>
		///       </term>
		///       <description>Shuts down the system to a point at which it is safe to turn off the power. All file buffers have been flushed to disk, and all running processes have stopped.<para>The calling process must have the <strong>SE_SHUTDOWN_NAME</strong> privilege. For more information, see the following Remarks section.</para><para>Specifying this flag does not ensure that the computer will be turned off. To turn off the computer after a shutdown, specify the <strong>EWX_POWEROFF</strong> flag. </para></description>
		///     </item>
		///   </list>
		///   <para>In addition, you can use the following values to modify the behavior:</para>
		///   <list type="table">
		///     <listheader>
		///       <term />
		///       <description>
		///         <para>Value</para>
		///         <para>Meaning</para>
		///       </description>
		///     </listheader>
		///     <item>
		///       <term>
		///         <strong>EWX_FORCE</strong>
		///         <c>0x00000004</c>
		///       </term>
		///       <description>If this flag is set, all processes that does not terminate after having received a WM_QUERYENDSESSION message within sixty seconds of the specified timeout period will be forcibly closed. </description>
		///     </item>
		///     <item>
		///       <term><strong>EWX_FORCEIFHUNG</strong></term>
		///       <description>If this flag is set, all processes will be forcibly closed after the specified timeout period during which they do not respond. </description>
		///     </item>
		///   </list>
		/// </param>
		/// <param name="dwReason">
		///   <para>Reason code for initiating the system shutdown. This parameter must be a valid system shutdown reason code. For more information, see the Remarks section.</para>
		/// </param>
		/// <returns>
		///   <para>If the function succeeds, the return value is 1. Although the function returns, the shutdown has not completed. It can be interrupted by other processes.</para>
		///   <para>If the function fails, the return value is 0. To get extended error information, call <strong>GetLastError</strong>.</para>
		/// </returns>
		[DllImport("user32.dll", SetLastError = true)]
		public static extern bool ExitWindowsEx([MarshalAs(UnmanagedType.U4)] OsApi.ExitWindowsAction uFlags, [MarshalAs(UnmanagedType.U4)] OsApi.ExitWindowsReason dwReason);

		/// <summary>Encodes a pointer using a secret system-wide value known only to the kernel32 module.</summary>
		/// <param name="p">The pointer to encode.</param>
		/// <returns>The encoded pointer. If the computer does not support encoded pointers, the function returns the same pointer that was passed in.</returns>
		[DllImport("kernel32.dll")]
		private static extern IntPtr EncodePointer(IntPtr p);

		/// <summary>Sets the current system time and date. The system time is expressed in Coordinated Universal Time (UTC).</summary>
		/// <param name="time">A pointer to a <see cref="T:Diag.Collect.Win.Api.OsApi.SYSTEMTIME" /> structure that contains the new system date and time.</param>
		/// <returns>If the function succeeds, the return value is nonzero.
		///             <para>If the function fails, the return value is zero. To get extended error information, call <c>GetLastError</c>.</para></returns>
		[DllImport("kernel32.dll", SetLastError = true)]
		private static extern bool SetSystemTime(ref OsApi.SYSTEMTIME time);

		/// <summary>Retrieves information about the memory usage of the current system.</summary>
		/// <param name="pPerformanceInformation">Structure to receive information. This is also the return data buffer.</param>
		/// <param name="cb">Size of the structure, in bytes.</param>
		/// <returns>The return value is nonzero if the function succeeds.</returns>
		[DllImport("kernel32.dll", SetLastError = true)]
		private static extern bool GetPerformanceInfo(out OsApi.PERFORMANCE_INFORMATION pPerformanceInformation, uint cb);

		/// <summary>Determine whether the current user has administrative rights to the machine.</summary>
		/// <returns>true if the user has administrative rights; otherwise, false.</returns>
		public static bool IsUserAnAdmin()
		{
			try
			{
				// Any failure to read the current identity is reported as not admin. Under UAC a
				// filtered, non-elevated token reports false even for a member of Administrators.
				return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
			}
			catch
			{
				return false;
			}
		}

		/// <summary>Is not XP RTM</summary>
		/// <returns>true if <c>EncodePointer</c> can be called; otherwise, false.</returns>
		public static bool IsNotXpRTM()
		{
			try
			{
				// The result of encoding zero is discarded. Only whether kernel32 exports
				// EncodePointer matters: a missing entry point throws, and any exception counts as
				// XP RTM.
				OsApi.EncodePointer(IntPtr.Zero);
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>Sets the current system time and date. The system time is expressed in Coordinated Universal Time (UTC).</summary>
		/// <param name="utc">System time to set in UTC.</param>
		/// <returns>true on success, false on failure.</returns>
		public static bool SetSystemTime(DateTime utc)
		{
			// DateTime parts always fit in ushort (Year is at most 9999, Millisecond at most 999),
			// so these checked casts cannot overflow. No Kind conversion is done: a Local value is
			// written as if it were UTC.
			OsApi.SYSTEMTIME time;
			time.wYear = checked((ushort)utc.Year);
			time.wMonth = checked((ushort)utc.Month);
			// SetSystemTime ignores the day of week, so 0 is passed.
			time.wDayOfWeek = 0;
			time.wDay = checked((ushort)utc.Day);
			time.wHour = checked((ushort)utc.Hour);
			time.wMinute = checked((ushort)utc.Minute);
			time.wSecond = checked((ushort)utc.Second);
			time.wMilliseconds = checked((ushort)utc.Millisecond);
			try
			{
				// Without the system-time privilege the call returns false, and GetLastError holds
				// the reason. The catch turns a load or marshalling failure into false as well.
				return OsApi.SetSystemTime(ref time);
			}
			catch
			{
				return false;
			}
		}

		/// <summary>Retrieves information about the memory usage of the current system.</summary>
		/// <param name="pPerformanceInformation">Structure to receive information.</param>
		/// <returns>The return value is nonzero if the function succeeds.</returns>
		public static bool GetPerformanceInfo(out OsApi.PERFORMANCE_INFORMATION pPerformanceInformation)
		{
			// Needed before the call, because Marshal.SizeOf reads the out variable and C#
			// requires it to be assigned first.
			pPerformanceInformation = default(OsApi.PERFORMANCE_INFORMATION);
			try
			{
				// The byte count is the marshalled size: 56 in a 32-bit process (4 + 10×4 + 3×4)
				// and 104 in a 64-bit one (4 + 4 padding + 10×8 + 3×4, rounded up to 8). If the
				// kernel32 entry point cannot be bound, the psapi.dll call below runs instead. An
				// exception from that second call reaches the caller.
				return OsApi.GetPerformanceInfo(out pPerformanceInformation, checked((uint)Marshal.SizeOf(pPerformanceInformation)));
			}
			catch
			{
				return OsApi.Alternate.GetPerformanceInfo(out pPerformanceInformation, checked((uint)Marshal.SizeOf(pPerformanceInformation)));
			}
		}

		/// <summary>Reason code.</summary>
		public enum ExitWindowsReason : uint
		{
			/// <summary>An unresponsive application shut down</summary>
			ApplicationUnresponsive = 262149,
			/// <summary>An unstable application shut down</summary>
			ApplicationUnstable = 262150,
			/// <summary>One or more programs that are running on a server prevented a legacy API from shutting down safely</summary>
			LegacyApiShutdown = 458752,
			/// <summary>Maintenance</summary>
			ApplicationMaintenance = 262145,
			/// <summary>Hardware installation (installing a device driver)</summary>
			HardwareInstallation = 65538,
			/// <summary>Hardware maintenance (Hot fix applied)</summary>
			HardwareMaintenance = 65537,
			/// <summary>OSHotfix</summary>
			OSHotfix = 131089,
			/// <summary>OSReconfiguration</summary>
			OSReconfiguration = 131076,
			/// <summary>OSSecurityFix</summary>
			OSSecurityFix = 131090,
			/// <summary>Other</summary>
			Other = 0,
			/// <summary>SystemUnresponsive</summary>
			SystemUnresponsive = 5,
			/// <summary>PowerCordUnplugged</summary>
			PowerCordUnplugged = 393227,
			/// <summary>PowerOutage</summary>
			PowerOutage = 393228,
			/// <summary>Stop error (Kernel)</summary>
			StopError = 327695,
			/// <summary>LossOfNetworkConnectivity</summary>
			LossOfNetworkConnectivity = 327700,
			/// <summary>SecurityIssue</summary>
			SecurityIssue = 327699,
			/// <summary>PlannedApplicationInstallation</summary>
			PlannedApplicationInstallation = 2147745794,
			/// <summary>Application maintenance</summary>
			PlannedApplicationMaintenance = 2147745793,
			/// <summary>Hardware installation (installing a device driver)</summary>
			PlannedHardwareInstallation = 2147549186,
			/// <summary>Hardware maintenance</summary>
			PlannedHardwareMaintenance = 2147549185,
			/// <summary>Operating System - Hardware Fix applied (Hot fix)</summary>
			PlannedOSHotfix = 2147614737,
			/// <summary>Operating System - we are in the middle of updating</summary>
			PlannedOSReconfiguration = 2147614724,
			/// <summary>Operating System - Security patch (e.g. software update)</summary>
			PlannedOSSecurityFix = 2147614738,
			/// <summary>Operating System - Service Pack</summary>
			PlannedOSServicePack = 2147614736,
			/// <summary>Operating System - Upgrade the Operating System (usually by running setup.exe).</summary>
			PlannedOSUpgrade = 2147614723,
			/// <summary>Other.</summary>
			PlannedOther = 2147483648,
		}

		/// <summary>Shutdown option flags.</summary>
		[Flags]
		public enum ExitWindowsAction
		{
			/// <summary>Shuts down all processes launched in the user's logon session. Then it logs the user off. This value can be combined with EWX_FORCE or EWX_FORCEIFHUNG.</summary>
			LogOff = 0,
			/// <summary>Shut down.</summary>
			Shutdown = 1,
			/// <summary>Shut down, then reboot.</summary>
			Reboot = 2,
			/// <summary>Forces processes to terminate.</summary>
			Force = 4,
			/// <summary>Powers off.</summary>
			PowerOff = 8,
			/// <summary>Forces processes to terminate if they do not respond.</summary>
			ForceIfHung = 16
		}

		/// <summary>LOG_OS_*</summary>
		[Flags]
		public enum ExitWindowsReasonFlags : uint
		{
			/// <summary>User defined.</summary>
			UserDefined = 1073741824,
			/// <summary>Planned.</summary>
			Planned = 2147483648,
		}

		/// <summary>Major reason category.</summary>
		public enum ExitWindowsReasonMajor : uint
		{
			/// <summary>Other.</summary>
			OtherIssue = 0,
			/// <summary>HardwareIssue.</summary>
			HardwareIssue = 65536,
			/// <summary>OperatingSystemIssue.</summary>
			OperatingSystemIssue = 131072,
			/// <summary>SoftwareIssue.</summary>
			SoftwareIssue = 196608,
			/// <summary>Application Issue.</summary>
			ApplicationIssue = 262144,
			/// <summary>System Failure.</summary>
			SystemFailure = 327680,
			/// <summary>PowerFailure.</summary>
			PowerFailure = 393216,
			/// <summary>LegacyApi.</summary>
			LegacyApi = 458752
		}

		/// <summary>For minor values.</summary>
		public enum ExitWindowsReasonMinor : uint
		{
			/// <summary>Other.</summary>
			Other = 0,
			/// <summary>Maintenance.</summary>
			Maintenance = 1,
			/// <summary>Installation.</summary>
			Installation = 2,
			/// <summary>Upgrade.</summary>
			Upgrade = 3,
			/// <summary>Reconfiguration.</summary>
			Reconfiguration = 4,
			/// <summary>Hung.</summary>
			Hung = 5,
			/// <summary>Unstable.</summary>
			Unstable = 6,
			/// <summary>Disk.</summary>
			Disk = 7,
			/// <summary>Processor.</summary>
			Processor = 8,
			/// <summary>NetworkCard.</summary>
			NetworkCard = 9,
			/// <summary>Power supply.</summary>
			PowerSupply = 10,
			/// <summary>Cord was unplugged.</summary>
			CordUnplugged = 11,
			/// <summary>Environment.</summary>
			Environment = 12,
			/// <summary>Driver.</summary>
			HardwareDriver = 13,
			/// <summary>Non driver.</summary>
			OtherDriver = 14,
			/// <summary>Blue screen.</summary>
			Bluescreen = 15,
			/// <summary>Service pack.</summary>
			ServicePack = 16,
			/// <summary>Hotfix.</summary>
			Hotfix = 17,
			/// <summary>Security fix (software update).</summary>
			SecurityFix = 18,
			/// <summary>Security.</summary>
			Security = 19,
			/// <summary>NetworkConnectivity.</summary>
			NetworkConnectivity = 20,
			/// <summary>WMI.</summary>
			WMI = 21,
			/// <summary>ServicePackUninstall.</summary>
			ServicePackUninstall = 22,
			/// <summary>Hotfix uninstall.</summary>
			HotfixUninstall = 23,
			/// <summary>Security fix uninstall (software update).</summary>
			SecurityFixUninstall = 24,
			/// <summary>MMC.</summary>
			MMC = 25,
			/// <summary>Terminal services.</summary>
			TerminalServices = 32
		}

		/// <summary>Platform ID.</summary>
		public enum PlatformId : uint
		{
			/// <summary>Windows NT 4.0 and later.</summary>
			Win32NT = 2
		}

		/// <summary>Operating System version information.</summary>
		public struct OSVERSIONINFO
		{
			/// <summary>
			/// Private so only the constructor sets it. GetVersionEx uses this size to decide which
			/// layout it fills.
			/// </summary>
			private uint dwOSVersionInfoSize;
			/// <summary>Major version.</summary>
			public uint dwMajorVersion;
			/// <summary>Minor version.</summary>
			public uint dwMinorVersion;
			/// <summary>Build number.</summary>
			public uint dwBuildNumber;
			/// <summary>The operating system platform.</summary>
			public OsApi.PlatformId dwPlatformId;
			/// <summary>Service pack.</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string szCSDVersion;

			/// <summary>Constructor.</summary>
			/// <param name="set_size">Sets the size.</param>
			public OSVERSIONINFO(bool set_size = true)
			{
				// Zeroes every field before the size is set, as a struct constructor must assign
				// all fields.
				this = new OsApi.OSVERSIONINFO();
				// 148 is five 4-byte fields plus 128 one-byte characters. This holds because
				// neither the struct nor the import sets a CharSet, so both default to Ansi. The
				// size is written whatever set_size holds. A parameterless new OSVERSIONINFO() or
				// default() skips this constructor and leaves the size zero.
				this.dwOSVersionInfoSize = 148U;
			}
		}

		/// <summary>Operating System version extended information.</summary>
		public struct OSVERSIONINFOEX
		{
			private uint dwOSVersionInfoSize;
			/// <summary>Major version.</summary>
			public uint dwMajorVersion;
			/// <summary>Minor version.</summary>
			public uint dwMinorVersion;
			/// <summary>Build number.</summary>
			public uint dwBuildNumber;
			/// <summary>The operating system platform.</summary>
			public OsApi.PlatformId dwPlatformId;
			/// <summary>Service pack.</summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string szCSDVersion;
			/// <summary>Major service pack.</summary>
			public ushort wServicePackMajor;
			/// <summary>Minor service pack.</summary>
			public ushort wServicePackMinor;
			/// <summary>Suite mask.</summary>
			public OsApi.Suite wSuiteMask;
			/// <summary>Product type.</summary>
			public OsApi.ProductType wProductType;
			/// <summary>
			/// Trailing reserved byte; without it the marshalled size would fall short of 156.
			/// </summary>
			private byte wReserved;

			/// <summary>Constructor.</summary>
			/// <param name="set_size">Indicates if the size should be set.</param>
			public OSVERSIONINFOEX(bool set_size = true)
			{
				this = new OsApi.OSVERSIONINFOEX();
				// 156 is 148 plus the 2-byte service pack fields, the 2-byte suite mask, the
				// product type byte and the reserved byte. The smaller size would leave the
				// extended fields unfilled.
				this.dwOSVersionInfoSize = 156U;
			}
		}

		/// <summary>Product type.</summary>
		public enum ProductType : byte
		{
			/// <summary>Ignore this field.</summary>
			None,
			/// <summary>
			/// Workstation, DomainController and Server take the values 1, 2 and 3 from declaration
			/// order. Reordering or inserting members changes what is read from wProductType.
			/// </summary>
			Workstation,
			DomainController,
			Server,
		}

		/// <summary>Suite.</summary>
		[Flags]
		public enum Suite : ushort
		{
			/// <summary>Ignore this field.</summary>
			None = 0,
			/// <summary>Microsoft Small Business Server was once installed on the system, but may have been upgraded to another version of Windows.</summary>
			SmallBusiness = 1,
			/// <summary>Windows Server 2003, Enterprise Edition, Windows Server 2008, or Windows Server 2008 R2 is installed.</summary>
			Enterprise = 2,
			/// <summary>BackOffice components are installed.</summary>
			BackOffice = 4,
			/// <summary>Terminal Services is installed on the system. The server is in application mode.</summary>
			Terminal = 16,
			/// <summary>Microsoft Small Business Server is installed with the restrictive client license in force.</summary>
			SmallBusinessRestricted = 32,
			/// <summary>Windows XP Embedded is installed.</summary>
			EmbeddedNT = 64,
			/// <summary>Windows Server 2008 Datacenter or Windows Server 2003, Datacenter Edition is installed.</summary>
			DataCenter = 128,
			/// <summary>Remote Desktop is supported, but only one interactive session is supported.</summary>
			SingleUserTS = 256,
			/// <summary>Windows XP Home Edition is installed.</summary>
			Personal = 512,
			/// <summary>Windows Server 2003, Web Edition is installed.</summary>
			Blade = 1024,
			/// <summary>Windows Storage Server 2003 R2 or Windows Storage Server 2003 is installed.</summary>
			StorageServer = 8192,
			/// <summary>Windows Server 2008, Datacenter, Windows Server 2008, Enterprise, or Windows Server 2008, Standard is installed.</summary>
			ComputeServer = 16384,
			/// <summary>Windows Home Server is installed.</summary>
			HomeServer = 32768,
		}

		/// <summary>
		/// Eight ushort fields, 16 bytes. The field order is the native layout and must not change.
		/// </summary>
		private struct SYSTEMTIME
		{
			public ushort wYear;
			public ushort wMonth;
			public ushort wDayOfWeek;
			public ushort wDay;
			public ushort wHour;
			public ushort wMinute;
			public ushort wSecond;
			public ushort wMilliseconds;
		}

		/// <summary>Contains information about the memory usage on the system at the time the call was made.</summary>
		public struct PERFORMANCE_INFORMATION
		{
			/// <summary>
			/// Kept so the layout starts at the same offset as the native struct; the byte count is
			/// passed in the separate cb argument.
			/// </summary>
			private uint cb;
			/// <summary>Current number of committed pages.</summary>
			public nuint CommitTotal;
			/// <summary>Current maximum number of pages that can be committed.</summary>
			public nuint CommitLimit;
			/// <summary>Maximum number of pages that have been committed at one time since the system was booted.</summary>
			public nuint CommitPeak;
			/// <summary>Total installed memory, in pages.</summary>
			public nuint PhysicalTotal;
			/// <summary>Physical memory currently available, in pages. This is the amount of physical memory that can be immediately reused without having to write its contents to disk first. It is the sum of the size of the standby, free, and zero lists.</summary>
			public nuint PhysicalAvailable;
			/// <summary>Current size of the system cache, in pages.</summary>
			public nuint SystemCache;
			/// <summary>Current size of the kernel memory that is nonpageable and pageable, in pages.</summary>
			public nuint KernelTotal;
			/// <summary>Current size of the pool of pageable kernel memory, in pages.</summary>
			public nuint KernelPaged;
			/// <summary>Current size of the pool of nonpageable memory allocated by the kernel, in pages.</summary>
			public nuint KernelNonpaged;
			/// <summary>The size of a page, in bytes.</summary>
			public nuint PageSize;
			/// <summary>
			/// These private counts are still part of the native layout. Removing them shrinks the
			/// struct and changes the size passed to the API.
			/// </summary>
			private uint HandleCount;
			private uint ProcessCount;
			private uint ThreadCount;
		}

		/// <summary>
		/// Same signature bound to psapi.dll, used only when the kernel32 call throws.
		/// </summary>
		private static class Alternate
		{
			[DllImport("psapi.dll", SetLastError = true)]
			public static extern bool GetPerformanceInfo(out OsApi.PERFORMANCE_INFORMATION pPerformanceInformation, uint cb);
		}
	}
}

namespace Diag.Collect.Win.Api
{
	/// <summary>Result of a console command.</summary>
	public sealed class CommandResult
	{
		/// <summary>Exit code.</summary>
		public int ExitCode { get; set; }
		/// <summary>The out put of the command.</summary>
		public string StandardOutput { get; set; } = string.Empty;
		/// <summary>Whatever error data.</summary>
		public string StandardError { get; set; } = string.Empty;
		/// <summary>Timed out.</summary>
		public bool TimedOut { get; set; }
		/// <summary>Duration of run.</summary>
		public TimeSpan Duration { get; set; }
		/// <summary>Checks if successful.</summary>
		public bool IsSuccess => ExitCode == 0 && !TimedOut;
	}
}
