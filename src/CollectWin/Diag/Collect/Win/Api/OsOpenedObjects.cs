/*
 * Lists the handles a given process has open. GetHandles snapshots the system handle table and
 * keeps only that process's entries. GetObjectsOpenedBy then opens the process with the
 * duplicate-handle right and copies each handle into this process. It asks each copy for its type
 * and name through QueryString, which reads the returned UNICODE_STRING with
 * ProcessCmdLine.ReadUnicodeString. Results are produced lazily, so the process stays open while
 * enumeration runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using static Diag.Database.Models.Win.WinProcessFileOpen.Enums;

namespace Diag.Collect.Win.Api
{
	/// <summary>
	/// The handles another process holds open, read from the system handle table: each handle is
	/// copied into this process to ask its object type and name.
	/// </summary>
	internal static class OsOpenedObjects
	{
		private const int SystemExtendedHandleInformation = 64;
		private const int ObjectNameInformation = 1;
		private const int ObjectTypeInformation = 2;
		private const uint StatusInfoLengthMismatch = 0xC0000004;
		private const uint ProcessDupHandle = 0x0040;
		private const uint DuplicateSameAccess = 0x0002;
		private const uint FileTypePipe = 0x0003;

		/// <summary>
		/// Layout must match the native extended handle entry: 40 bytes in a 64-bit process, 28 in
		/// a 32-bit one.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct SYSTEM_HANDLE_TABLE_ENTRY_INFO_EX
		{
			public IntPtr Object;
			public UIntPtr UniqueProcessId;
			public UIntPtr HandleValue;
			public uint GrantedAccess;
			public ushort CreatorBackTraceIndex;
			public ushort ObjectTypeIndex;
			public uint HandleAttributes;
			public uint Reserved;
		}

		[DllImport("ntdll.dll")]
		private static extern uint NtQuerySystemInformation(int systemInformationClass, IntPtr systemInformation, int systemInformationLength, out int returnLength);

		[DllImport("ntdll.dll")]
		private static extern uint NtQueryObject(IntPtr handle, int objectInformationClass, IntPtr objectInformation, int objectInformationLength, out int returnLength);

		[DllImport("kernel32.dll", SetLastError = true)]
		private static extern IntPtr OpenProcess(uint desiredAccess, bool inheritHandle, int processId);

		[DllImport("kernel32.dll", SetLastError = true)]
		private static extern bool DuplicateHandle(IntPtr sourceProcessHandle, IntPtr sourceHandle, IntPtr targetProcessHandle,
			out IntPtr targetHandle, uint desiredAccess, bool inheritHandle, uint options);

		[DllImport("kernel32.dll", SetLastError = true)]
		private static extern bool CloseHandle(IntPtr handle);

		[DllImport("kernel32.dll")]
		private static extern uint GetFileType(IntPtr file);

		[DllImport("kernel32.dll")]
		private static extern IntPtr GetCurrentProcess();

		/// <summary>
		/// One entry per handle of processId that could be copied; a process that can't be opened
		/// gives none. Pipe names are not asked for, since that query can block.
		/// </summary>
		public static IEnumerable<OpenedObject> GetObjectsOpenedBy(int processId)
		{
			var handles = GetHandles(processId);
			// With no handles of that pid, the process is never opened.
			if (handles.Count == 0) yield break;

			var process = OpenProcess(ProcessDupHandle, false, processId);
			if (process == IntPtr.Zero) yield break;

			try
			{
				foreach (var entry in handles)
				{
					// Access 0 with DuplicateSameAccess gives the copy the original's rights;
					// handles that cannot be copied are skipped.
					if (!DuplicateHandle(process, (IntPtr)(long)entry.HandleValue.ToUInt64(), GetCurrentProcess(), out var copy, 0, false, DuplicateSameAccess))
						continue;

					OpenedObject opened;
					try
					{
						var typeName = QueryString(copy, ObjectTypeInformation);
						// Only the File and Section type names map to their own ObjectType; any
						// other type, or a failed query returning empty text, is Unknown.
						var type = typeName == "File" ? ObjectType.File : typeName == "Section" ? ObjectType.Section : ObjectType.Unknown;
						var isPipe = type == ObjectType.File && GetFileType(copy) == FileTypePipe;
						opened = new OpenedObject
						{
							HandleID = (int)entry.HandleValue.ToUInt64(),
							OwnerID = processId,
							Type = type,
							Name = isPipe ? string.Empty : QueryString(copy, ObjectNameInformation)
						};
					}
					finally
					{
						// The copy is closed before the entry is yielded, so each copy lives only
						// during its queries.
						CloseHandle(copy);
					}

					yield return opened;
				}
			}
			finally
			{
				// Runs when enumeration ends or the enumerator is disposed; a caller that stops
				// early must dispose the enumerator to release the process handle.
				CloseHandle(process);
			}
		}

		private static List<SYSTEM_HANDLE_TABLE_ENTRY_INFO_EX> GetHandles(int processId)
		{
			var result = new List<SYSTEM_HANDLE_TABLE_ENTRY_INFO_EX>();
			var size = 1 << 20;
			var buffer = Marshal.AllocHGlobal(size);
			try
			{
				uint status;
				while ((status = NtQuerySystemInformation(SystemExtendedHandleInformation, buffer, size, out var needed)) == StatusInfoLengthMismatch)
				{
					Marshal.FreeHGlobal(buffer);
					// The size grows to at least double, with 64 KiB over the reported need
					// because the table can grow between calls: 1 MiB with a need of 1.5 MiB
					// becomes max(2 MiB, 1.5625 MiB) = 2 MiB.
					size = Math.Max(size * 2, needed + (1 << 16));
					buffer = Marshal.AllocHGlobal(size);
				}

				// Any other failure gives an empty list, so the caller yields nothing.
				if (status != 0) return result;

				// NumberOfHandles and a reserved word, then the entries.
				var count = (long)Marshal.ReadIntPtr(buffer);
				var entrySize = Marshal.SizeOf<SYSTEM_HANDLE_TABLE_ENTRY_INFO_EX>();
				// Entries start after two pointer-sized words: offset 16 in a 64-bit process, 8 in
				// a 32-bit one.
				var first = buffer + 2 * IntPtr.Size;
				for (long i = 0; i < count; i++)
				{
					var entry = Marshal.PtrToStructure<SYSTEM_HANDLE_TABLE_ENTRY_INFO_EX>(first + (int)(i * entrySize));
					// The table holds the handles of all processes; only those of processId are
					// kept.
					if (entry.UniqueProcessId.ToUInt64() == (ulong)processId)
						result.Add(entry);
				}

				return result;
			}
			finally
			{
				Marshal.FreeHGlobal(buffer);
			}
		}

		/// <summary>
		/// Both information classes start with a UNICODE_STRING (type name, object name); an empty
		/// string when the query fails.
		/// </summary>
		private static string QueryString(IntPtr handle, int informationClass)
		{
			var size = 1024;
			for (var attempt = 0; attempt < 3; attempt++)
			{
				var buffer = Marshal.AllocHGlobal(size);
				try
				{
					var status = NtQueryObject(handle, informationClass, buffer, size, out var needed);
					if (status == StatusInfoLengthMismatch)
					{
						// Sizes go 1024, then max(2048, needed), and so on; after three attempts
						// the result is empty.
						size = Math.Max(size * 2, needed);
						continue;
					}

					if (status != 0) return string.Empty;

					// ReadUnicodeString copies the text out before the finally frees the buffer
					// the query filled.
					return ProcessCmdLine.ReadUnicodeString(buffer);
				}
				finally
				{
					Marshal.FreeHGlobal(buffer);
				}
			}

			return string.Empty;
		}
	}
}
