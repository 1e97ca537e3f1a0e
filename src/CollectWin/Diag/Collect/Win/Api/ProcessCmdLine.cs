using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Diag.Collect.Win.Api
{
	/// <summary>
	/// Reads the command line of another process when WMI gives none: NtQueryInformationProcess
	/// with ProcessCommandLineInformation (Windows 8.1 and later) returns it as a UNICODE_STRING.
	/// </summary>
	internal static class ProcessCmdLine
	{
		private const int ProcessCommandLineInformation = 60;
		private const uint StatusInfoLengthMismatch = 0xC0000004;
		private const uint StatusBufferOverflow = 0x80000005;
		private const uint StatusBufferTooSmall = 0xC0000023;

		[StructLayout(LayoutKind.Sequential)]
		private struct UNICODE_STRING
		{
			public ushort Length;
			public ushort MaximumLength;
			public IntPtr Buffer;
		}

		[DllImport("ntdll.dll")]
		private static extern uint NtQueryInformationProcess(IntPtr processHandle, int processInformationClass,
			IntPtr processInformation, int processInformationLength, out int returnLength);

		/// <summary>
		/// The whole command line as the process was started; throws when it can't be read (access
		/// denied, process gone).
		/// </summary>
		public static string GetCommandLine(Process process)
		{
			var size = 1024;
			for (var attempt = 0; attempt < 3; attempt++)
			{
				var buffer = Marshal.AllocHGlobal(size);
				try
				{
					var status = NtQueryInformationProcess(process.Handle, ProcessCommandLineInformation, buffer, size, out var needed);
					if (status == StatusInfoLengthMismatch || status == StatusBufferOverflow || status == StatusBufferTooSmall)
					{
						size = Math.Max(needed, size * 2);
						continue;
					}

					if (status != 0)
						throw new Win32Exception(RtlNtStatusToDosError(status));

					return ReadUnicodeString(buffer);
				}
				finally
				{
					Marshal.FreeHGlobal(buffer);
				}
			}

			throw new Win32Exception("The command line of process " + process.Id + " did not fit the buffer");
		}

		[DllImport("ntdll.dll")]
		private static extern int RtlNtStatusToDosError(uint status);

		/// <summary>
		/// The text of the UNICODE_STRING at the start of an NT query's buffer; empty when it has none.
		/// </summary>
		internal static string ReadUnicodeString(IntPtr buffer)
		{
			var str = Marshal.PtrToStructure<UNICODE_STRING>(buffer);
			return str.Buffer == IntPtr.Zero ? string.Empty : Marshal.PtrToStringUni(str.Buffer, str.Length / 2);
		}
	}
}
