/*
 * Wraps the Windows service control manager API from advapi32 to read a service's configuration
 * and process status, and to find a service by text in its command line. GetConfig and
 * GetProcessStatus use a ServiceController's handle when it provides one. Otherwise they open
 * their own through the private OpenService, whose SafeServiceHandle closes the service and
 * manager handles together. Both queries use two calls: ask with an empty buffer for the needed
 * size, allocate that much unmanaged memory, query again and copy the result into a managed struct
 * before the memory is freed. GetServiceInfoFromProcessName enumerates services, reads each one's
 * configuration by name and reports the first whose binary path contains the given text.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Security.Principal;
using Vanara.PInvoke;

namespace Diag.Collect.Win.Api.Service
{
	public static class Lib
	{
		#region Portion for access to API functions.

		/// <summary>
		/// Pack = 4 sets the managed layout to 32-bit packing. In a 32-bit process, two 4-byte
		/// pointers plus the 36-byte status give 44 bytes, which matches the native entry. In a
		/// 64-bit process the managed size is 8+8+36=52, while native entries are padded to 56;
		/// SizePack8 adds 4 to cover that.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 4)]
		internal struct ENUM_SERVICE_STATUS_PROCESS
		{
			[MarshalAs(UnmanagedType.LPWStr)]
			internal string pServiceName;
			[MarshalAs(UnmanagedType.LPWStr)]
			internal string pDisplayName;
			/// <summary>
			/// Embedded inline rather than as a pointer, so the status fields follow the two string
			/// pointers directly in each entry.
			/// </summary>
			internal SERVICE_STATUS_PROCESS ServiceStatus;
			/// <summary>
			/// The enumeration loop below steps from entry to entry by SizePack4 in a 32-bit process
			/// and by SizePack8 in a 64-bit one, so each value must equal the distance between
			/// consecutive entries in the returned buffer.
			/// </summary>
			internal static readonly int SizePack4 = Marshal.SizeOf(typeof( ENUM_SERVICE_STATUS_PROCESS ));
			internal static readonly int SizePack8 = Marshal.SizeOf(typeof( ENUM_SERVICE_STATUS_PROCESS )) + 4;
		}

		/// <summary>
		/// The values are the SC_MANAGER_* access rights passed to OpenSCManager and can be
		/// combined with |.
		/// </summary>
		[Flags]
		private enum ServiceManagerRights
		{
			Connect = 0x0001,
			EnumerateService = 0x0004,
			Lock = 0x0008,
			QueryLockStatus = 0x0010,
			ModifyBootConfig = 0x0020
		}

		/// <summary>
		/// Access rights for OpenService; OpenService(string) below requests only QueryConfig.
		/// </summary>
		[Flags]
		private enum ServiceRights
		{
			QueryConfig = 0x0001,
			ChangeConfig = 0x0002,
			QueryStatus = 0x0004,
			EnumerateDependents = 0x0008,
			Start = 0x0010,
			Stop = 0x0020,
			PauseContinue = 0x0040,
			Interrogate = 0x0080,
			UserDefinedControl = 0x0100
		}

		/// <summary>
		/// Opens the local service control manager, then the named service, and returns one handle
		/// that owns both. If either open returns zero, a Win32Exception carries the last Win32
		/// error, and the finally block closes any manager handle that was opened.
		/// </summary>
		private static SafeHandle OpenService(string name)
		{
			var sm = OpenSCManager(null, null, ServiceManagerRights.Connect | ServiceManagerRights.EnumerateService);
			try
			{
				if (sm != IntPtr.Zero)
				{
					var s = OpenService(sm, name, ServiceRights.QueryConfig);
					if (s != IntPtr.Zero)
					{
						var shnd = new SafeServiceHandle(sm, s);
						// Ownership has passed to shnd; clearing sm keeps the finally block from
						// closing a handle that the SafeHandle will close later.
						sm = IntPtr.Zero;
						return shnd;
					}
				}
				// Reached when either open failed; the parameterless Win32Exception reads
				// Marshal.GetLastWin32Error, which SetLastError = true keeps for the failed call.
				throw new Win32Exception();
			}
			finally
			{
				if (sm != IntPtr.Zero)
				{
					CloseServiceHandle(sm);
				}
			}
		}

		/// <summary>
		/// Keeps the service handle as the SafeHandle value and the manager handle beside it, so
		/// disposing it closes both. Validity depends only on the service handle: if it is zero or
		/// -1, neither handle is closed.
		/// </summary>
		private class SafeServiceHandle : Microsoft.Win32.SafeHandles.SafeHandleZeroOrMinusOneIsInvalid
		{
			private IntPtr mgr_handle;
			public SafeServiceHandle(IntPtr mgr_handle, IntPtr svc_handle, bool owns = true) : base(owns)
			{
				this.mgr_handle = mgr_handle;
				this.handle = svc_handle;
			}

			protected override bool ReleaseHandle()
			{
				if (!IsInvalid)
				{
					CloseServiceHandle(handle);
					CloseServiceHandle(mgr_handle);
					handle = mgr_handle = IntPtr.Zero;
				}
				return true;
			}
		}

		/// <summary>
		/// Passing null for both names opens the active services database on the local machine.
		/// </summary>
		[DllImport("advapi32.dll", EntryPoint = "OpenSCManager", SetLastError = true)]
		private static extern IntPtr OpenSCManager(string lpMachineName, string lpDatabaseName, ServiceManagerRights dwDesiredAccess);

		[DllImport("advapi32.dll", EntryPoint = "OpenService", SetLastError = true)]
		private static extern IntPtr OpenService(IntPtr hSCManager, string lpServiceName, ServiceRights dwDesiredAccess);

		[DllImport("advapi32.dll", EntryPoint = "CloseServiceHandle", SetLastError = true)]
		private static extern bool CloseServiceHandle(IntPtr hSCObject);

		/// <summary>
		/// ProcessInfo is SC_STATUS_PROCESS_INFO, the only info level these calls use; it selects
		/// SERVICE_STATUS_PROCESS data.
		/// </summary>
		private enum ScStatusType
		{
			ProcessInfo = 0
		}

		[DllImport("advapi32.dll", EntryPoint = "QueryServiceStatusEx", SetLastError = true)]
		private static extern bool QueryServiceStatusEx(System.Runtime.InteropServices.SafeHandle hService,
			ScStatusType InfoLevel, IntPtr lpServiceStatus, int cbBufSize, out int pcbBytesNeeded);

		/// <summary>
		/// Bound to the wide-character entry point, so the LPWStr fields of QUERY_SERVICE_CONFIG
		/// match what the API writes.
		/// </summary>
		[DllImport("advapi32.dll", EntryPoint = "QueryServiceConfigW", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
		private static extern bool QueryServiceConfig(System.Runtime.InteropServices.SafeHandle hService,
			IntPtr lpServiceConfig, int cbBufSize, out int pcbBytesNeeded);

		/// <summary>
		/// With a zero buffer the call fails and reports in pcbBytesNeeded the size that
		/// GetServiceInfoFromProcessName then allocates; lpResumeHandle starts at 0 to begin with
		/// the first service.
		/// </summary>
		[DllImport("advapi32.dll", EntryPoint = "EnumServicesStatusEx", SetLastError = true, CharSet = CharSet.Unicode)]
		private static extern bool EnumServicesStatusEx(
			IntPtr hSCManager,
			ScStatusType infoLevel,
			Database.Models.Win.ServiceType dwServiceType,
			ServiceStateRequest dwServiceState,
			IntPtr lpServices,
			UInt32 cbBufSize,
			out UInt32 pcbBytesNeeded,
			out UInt32 lpServicesReturned,
			ref UInt32 lpResumeHandle,
			string pszGroupName);

		[Flags]
		private enum ServiceStateRequest
		{
			SERVICE_ACTIVE = 0x00000001,
			SERVICE_INACTIVE = 0x00000002,
			SERVICE_STATE_ALL = 0x00000003
		}

		#endregion

		/// <summary>
		/// Follows the native QUERY_SERVICE_CONFIGW layout. The string fields point into the buffer
		/// the API fills, and PtrToStructure copies them into managed strings, so the buffer can be
		/// freed right after the copy.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct QUERY_SERVICE_CONFIG
		{
			[MarshalAs(UnmanagedType.U4)]
			public Database.Models.Win.ServiceType dwServiceType;
			[MarshalAs(UnmanagedType.U4)]
			public Database.Models.Win.ServiceStartMode dwStartType;
			public ServiceErrorSeverity dwErrorControl;
			[MarshalAs(UnmanagedType.LPWStr)]
			public string lpBinaryPathName;
			[MarshalAs(UnmanagedType.LPWStr)]
			public string lpLoadOrderGroup;
			public int dwTagId;
			[MarshalAs(UnmanagedType.LPWStr)]
			public string lpDependencies;
			[MarshalAs(UnmanagedType.LPWStr)]
			public string lpServiceStartName;
			[MarshalAs(UnmanagedType.LPWStr)]
			public string lpDisplayName;
		}

		public enum ServiceErrorSeverity
		{
			Ignore = 0,      // The startup program ignores the error and continues the startup operation.
			Normal = 1,      // The startup program logs the error and continues the startup operation.
			Severe = 2,      // The startup program logs the error. If the last-known-good configuration is being started, the startup operation fails. Otherwise, the system is restarted with the last-known-good configuration.
			Critical = 3     // The startup program logs the error, if possible. If the last-known-good configuration is being started, the startup operation fails. Otherwise, the system is restarted with the last-known-good configuration.
		}

		/// <summary>
		/// Only bit 1 is defined; the native status sets it when the service runs in a system
		/// process that must always be running.
		/// </summary>
		[Flags]
		public enum ServiceFlags
		{
			None = 0,
			RunsInSystemProcess = 1
		}

		/// <summary>
		/// Reads the configuration of the controller's service and throws ArgumentNullException for
		/// a null controller.
		/// </summary>
		[SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
		public static QUERY_SERVICE_CONFIG GetConfig(System.ServiceProcess.ServiceController controller)
		{
			if (controller == null)
			{
				throw new ArgumentNullException(nameof( controller ));
			}

			int bytesNeeded = 0;
			bool closeHandle = false;
			System.Runtime.InteropServices.SafeHandle handle;
			try
			{
				// If reading ServiceHandle throws NotImplementedException, a handle is opened by
				// name instead and, through closeHandle, disposed in the finally block; a handle
				// taken from the controller is left open for the controller.
				handle = controller.ServiceHandle;
			}
			catch (NotImplementedException)
			{
				handle = OpenService(controller.ServiceName);
				closeHandle = true;
			}

			try
			{
				// The first call passes no buffer and is expected to fail with
				// ERROR_INSUFFICIENT_BUFFER after setting bytesNeeded; any other outcome,
				// including success, becomes a Win32Exception with that error code.
				QueryServiceConfig(handle, IntPtr.Zero, 0, out bytesNeeded);
				WinError e = (WinError) Marshal.GetLastWin32Error();
				if (e == WinError.ERROR_INSUFFICIENT_BUFFER)
				{
					IntPtr configPtr = IntPtr.Zero;
					try
					{
						// FreeCoTaskMem in the finally block runs after the struct has been copied
						// out on return, and also when the second call fails and throws.
						configPtr = Marshal.AllocCoTaskMem(bytesNeeded);
						if (QueryServiceConfig(handle, configPtr, bytesNeeded, out bytesNeeded))
						{
							return (QUERY_SERVICE_CONFIG) Marshal.PtrToStructure(configPtr, typeof( QUERY_SERVICE_CONFIG ));
						}
						else
						{
							throw new Win32Exception(Marshal.GetLastWin32Error(), "QueryServiceConfig failed");
						}
					}
					finally
					{
						Marshal.FreeCoTaskMem(configPtr);
					}
				}
				else
				{
					throw new Win32Exception((int) e, "QueryServiceConfig failed");
				}
			}
			finally
			{
				if (closeHandle)
				{
					handle.Dispose();
				}
			}
		}

		/// <summary>
		/// Bits of dwControlsAccepted matching the native SERVICE_ACCEPT_* constants; several can
		/// be set at once.
		/// </summary>
		[Flags]
		public enum ServiceControlsAccepted : uint
		{
			Stop = 0x1,
			PauseContinue = 0x2,
			Shutdown = 0x04,
			ParamChange = 0x08,
			NetBindChange = 0x10,
			HardwareProfileChange = 0x20,
			PowerEvent = 0x40,
			SessionChange = 0x80,
			PreShutdown = 0x100
		}


		/// <summary>
		/// Field order follows the native SERVICE_STATUS_PROCESS; dwCurrentState reuses
		/// ServiceControllerStatus, whose values equal the native state codes.
		/// </summary>
		public struct SERVICE_STATUS_PROCESS
		{
			public Database.Models.Win.ServiceType dwServiceType;
			public System.ServiceProcess.ServiceControllerStatus dwCurrentState;
			public ServiceControlsAccepted dwControlsAccepted;
			public uint dwWin32ExitCode;
			public uint dwServiceSpecificExitCode;
			public uint dwCheckPoint;
			public uint dwWaitHint;
			public uint dwProcessId;
			public ServiceFlags dwServiceFlags;
		}



		/// <summary>
		/// Uses the same handle choice and two-call sizing as GetConfig(ServiceController), but
		/// calls QueryServiceStatusEx at the ProcessInfo level.
		/// </summary>
		[SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
		public static SERVICE_STATUS_PROCESS GetProcessStatus(System.ServiceProcess.ServiceController controller)
		{
			int bytesNeeded = 0;
			bool closeHandle = false;
			System.Runtime.InteropServices.SafeHandle handle;
			try
			{
				handle = controller.ServiceHandle;
			}
			catch (NotImplementedException)
			{
				handle = OpenService(controller.ServiceName);
				closeHandle = true;
			}

			try
			{
				// Expected to fail with ERROR_INSUFFICIENT_BUFFER and report the size, which is
				// then allocated; any other first result throws.
				QueryServiceStatusEx(handle, ScStatusType.ProcessInfo, IntPtr.Zero, 0, out bytesNeeded);
				WinError e = (WinError) Marshal.GetLastWin32Error();
				if (e == WinError.ERROR_INSUFFICIENT_BUFFER)
				{
					IntPtr statusPtr = IntPtr.Zero;
					try
					{
						statusPtr = Marshal.AllocCoTaskMem(bytesNeeded);
						if (QueryServiceStatusEx(handle, ScStatusType.ProcessInfo, statusPtr, bytesNeeded, out bytesNeeded))
						{
							return (SERVICE_STATUS_PROCESS) Marshal.PtrToStructure(statusPtr, typeof( SERVICE_STATUS_PROCESS ));
						}
						else
						{
							throw new Win32Exception(Marshal.GetLastWin32Error(), "QueryServiceStatusEx failed");
						}
					}
					finally
					{
						Marshal.FreeCoTaskMem(statusPtr);
					}
				}
				else
				{
					throw new Win32Exception((int) e, "QueryServiceStatusEx failed");
				}
			}
			finally
			{
				if (closeHandle)
				{
					handle.Dispose();
				}
			}
		}

		/// <summary>
		/// Looks the service up by name through OpenService, so it always owns and disposes its
		/// handle; a missing service or denied access surfaces as a Win32Exception from
		/// OpenService.
		/// </summary>
		[SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
		public static QUERY_SERVICE_CONFIG GetConfig(string serviceName)
		{
			int bytesNeeded = 0;
			bool closeHandle = true;
			System.Runtime.InteropServices.SafeHandle handle = OpenService(serviceName);

			try
			{
				QueryServiceConfig(handle, IntPtr.Zero, 0, out bytesNeeded);
				WinError e = (WinError) Marshal.GetLastWin32Error();
				if (e == WinError.ERROR_INSUFFICIENT_BUFFER)
				{
					IntPtr configPtr = IntPtr.Zero;
					try
					{
						configPtr = Marshal.AllocCoTaskMem(bytesNeeded);
						if (QueryServiceConfig(handle, configPtr, bytesNeeded, out bytesNeeded))
						{
							return (QUERY_SERVICE_CONFIG) Marshal.PtrToStructure(configPtr, typeof( QUERY_SERVICE_CONFIG ));
						}
						else
						{
							throw new Win32Exception(Marshal.GetLastWin32Error(), "QueryServiceConfig failed");
						}
					}
					finally
					{
						Marshal.FreeCoTaskMem(configPtr);
					}
				}
				else
				{
					throw new Win32Exception((int) e, "QueryServiceConfig failed");
				}
			}
			finally
			{
				if (closeHandle)
				{
					handle.Dispose();
				}
			}
		}

		// Get ServiceName and Install path from ProcessName.
		[SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
		public static bool GetServiceInfoFromProcessName(string ProcessName, out string ServiceName, out string InstallPath)
		{
			// Both outputs start empty and stay empty unless a match is found. ServiceName
			// receives the display name from the configuration and InstallPath the full command
			// line.
			ServiceName = "";
			InstallPath = "";
			bool bRetVal = false;
			IntPtr scHandle = IntPtr.Zero;
			IntPtr scBuffHandle = IntPtr.Zero;

			try
			{
				// Only EnumerateService is requested here; each entry's configuration is read
				// through GetConfig, which opens its own handles.
				scHandle = OpenSCManager(null, null, ServiceManagerRights.EnumerateService);
				if (scHandle != IntPtr.Zero)
				{
					uint bytesNeeded = 0u;
					uint servicesReturned = 0u;
					uint resumedHandle = 0u;

					// Sizing call: with no buffer it fails and sets bytesNeeded. Only own-process
					// Win32 services in any state are listed. If this call succeeds, nothing is
					// scanned and the result stays false.
					bool bRet = EnumServicesStatusEx(scHandle, ScStatusType.ProcessInfo, Database.Models.Win.ServiceType.Win32OwnProcess, ServiceStateRequest.SERVICE_STATE_ALL, IntPtr.Zero, 0u, out bytesNeeded, out servicesReturned, ref resumedHandle,
						null);

					if (!bRet)
					{
						// bytesNeeded is cast from uint to int for AllocHGlobal; the buffer is
						// freed in the finally block.
						scBuffHandle = Marshal.AllocHGlobal((int) bytesNeeded);

						bRet = EnumServicesStatusEx(scHandle, ScStatusType.ProcessInfo, Database.Models.Win.ServiceType.Win32OwnProcess,
							ServiceStateRequest.SERVICE_STATE_ALL, scBuffHandle, bytesNeeded, out bytesNeeded, out servicesReturned, ref resumedHandle, null);
						if (!bRet)
						{
							// Caught by the catch below, so the method returns false instead of
							// throwing.
							throw new Win32Exception(Marshal.GetLastWin32Error());
						}

						// Entries lie back to back; iAddress walks them one native entry size apart.
						long iAddress = scBuffHandle.ToInt64();

						for (int i = 0; i < servicesReturned; i++)
						{
							var item = (ENUM_SERVICE_STATUS_PROCESS) Marshal.PtrToStructure(new IntPtr(iAddress), typeof( ENUM_SERVICE_STATUS_PROCESS ));
							// Opens the service again by name for its configuration; an exception
							// here, or from Contains on a null path, ends the whole search in the
							// catch with false.
							QUERY_SERVICE_CONFIG qc = GetConfig(item.pServiceName);

							// Case-sensitive substring test on the whole command line: for
							// ProcessName "svc.exe", a path such as C:\Tools\mysvc.exe -k also
							// matches, and the first match in enumeration order wins.
							if (qc.lpBinaryPathName.Contains(ProcessName))
							{
								ServiceName = qc.lpDisplayName;
								InstallPath = qc.lpBinaryPathName;
								bRetVal = true;
								break;
							}

							// IntPtr.Size of 8 marks a 64-bit process and selects the padded
							// SizePack8 stride; after a match the break skips this step.
							iAddress = iAddress + (IntPtr.Size == 8 ? ENUM_SERVICE_STATUS_PROCESS.SizePack8 : ENUM_SERVICE_STATUS_PROCESS.SizePack4);
						}
					}
				}
			}
			catch
			{
				// If all else fails, suppress all errors.
			}
			finally
			{
				// The manager handle and enumeration buffer are released here whether the search
				// matched, found nothing or threw.
				if (scHandle != IntPtr.Zero)
				{
					CloseServiceHandle(scHandle);
				}

				if (scBuffHandle != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(scBuffHandle);
				}
			}

			return bRetVal;
		}

	}
}
