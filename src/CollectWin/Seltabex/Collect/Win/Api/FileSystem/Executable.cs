/*
 * Classifies a file path as a kind of executable. IsExecutableFileType first asks the shell for
 * the file's executable type. When the shell reports none of the three handled codes,
 * ExecutableFileTypeFromHeader opens the file and reads the DOS header, then the NT headers, then
 * the 32-bit or 64-bit optional header chosen by the machine field, all through TryReadStruct.
 * Whenever a header is missing, short or unexpected, FromExt falls back to a fixed list of
 * extensions. The private structs mirror only the fixed-size start of each on-disk header, so
 * their field order is their byte layout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace Diag.Collect.Win.Api.FileSystem
{
	public sealed class Executable
	{
		private const ushort IMAGE_DOS_SIGNATURE = 0x5A4D; // MZ
		private const uint IMAGE_NT_SIGNATURE = 0x00004550; // PE00
		/// <summary>
		/// Only these three machine values lead to an optional-header check; any other machine
		/// value falls back to the extension list.
		/// </summary>
		private const ushort IMAGE_FILE_MACHINE_I386 = 0x014c; // Intel 386
		private const ushort IMAGE_FILE_MACHINE_IA64 = 0x0200; // Intel Itanium
		private const ushort IMAGE_FILE_MACHINE_AMD64 = 0x8664; // AMD64 (K8)
		private const ushort IMAGE_NT_OPTIONAL_HDR32_MAGIC = 0x10b;
		private const ushort IMAGE_NT_OPTIONAL_HDR64_MAGIC = 0x20b;
		/// <summary>
		/// This bit is tested before the machine switch, so any image that has it is reported as
		/// WindowsExecutablePE without its optional header being read.
		/// </summary>
		private const ushort IMAGE_FILE_DLL = 0x2000; //File is a DLL.

		/// <summary>
		/// Only FromExt uses this list, through List.Contains, so the match is ordinal and
		/// case-sensitive: "tool.exe" matches while "TOOL.EXE" does not. Every listed extension,
		/// script and batch ones included, maps to WindowsExecutablePE.
		/// </summary>
		private static readonly List<string> _ExtList = new List<string>()
			{
				".exe",		// Portable Executables (PE)
				".bat",		// MS-DOS Batch File
				".com",		// MS-DOS Command File
				".pif",		// Windows Program
				".scr",		// Windows Screensaver
				".dll",		// Windows Dynamic Link Library
				".vbs",		// VBScript file
				".sys"		// Device driver
			};

		/// <summary>
		/// Called with a null info buffer and zero size, because with SHGFI_EXETYPE the answer
		/// comes back in the return value; zero means the shell found no executable type.
		/// </summary>
		[DllImport("Shell32.dll")]
		private static extern UIntPtr SHGetFileInfo(
			string pszPath, uint dwFileAttributes,
			IntPtr psfi, uint cbFileInfo, uint uFlags);

		/// <summary>
		/// True for every type except NotExecutable, including results that came only from the
		/// extension fallback.
		/// </summary>
		public static bool IsExecutable(string file, bool disableWow64 = false)
		{
			return IsExecutableFileType(file, disableWow64) != ExecutableFileType.NotExecutable;
		}

		
		public static ExecutableFileType IsExecutableFileType(string path, bool disableWow64 = false)
		{
			// The using block keeps the DisableWow64 object alive across both the shell query and
			// the header fallback, and disposes it on each return path.
			using (new DisableWow64(disableWow64))
			{
				const uint SHGFI_EXETYPE = 0x00002000;
				var flags = SHGFI_EXETYPE;

				var retVal = (uint)SHGetFileInfo(path, 0, IntPtr.Zero, 0, flags);

				// The low word carries the signature code and the high word a Windows version, so
				// for the PE signature a zero high word selects ConsoleExecutableNT and any other
				// value selects WindowsExecutableNT.
				var typeInfoCode = retVal & 0xffff;
				switch (typeInfoCode)
				{
					case 0x4e45:
						return ExecutableFileType.DosExecutableNE;
					case IMAGE_NT_SIGNATURE:
						return (retVal & 0xffff0000) == 0 ? ExecutableFileType.ConsoleExecutableNT :
							ExecutableFileType.WindowsExecutableNT;
					case IMAGE_DOS_SIGNATURE:
						return ExecutableFileType.DosExecutableMZ;
				}
				// Reached for a zero result and for any low word other than the three handled
				// codes.
				return ExecutableFileTypeFromHeader(path);
			}
		}

		private static ExecutableFileType ExecutableFileTypeFromHeader(string file)
		{
			// A missing path returns before anything is opened, so a file that does not exist is
			// never matched by its extension.
			if (!File.Exists(file))
			{
				return ExecutableFileType.NotExecutable;
			}

			try
			{
				using (var fileStream = File.OpenRead(file))
				{
					IMAGE_DOS_HEADER dosHeader;
					// A file shorter than the 64-byte DOS header, or one without the MZ magic, is
					// judged by its extension alone.
					if (!TryReadDosHeader(fileStream, out dosHeader) || dosHeader.e_magic != IMAGE_DOS_SIGNATURE)
					{
						return FromExt(file);
					}

					IMAGE_NT_HEADERS ntHeaders;
					// e_lfanew positions the stream. An offset past the end reads zero bytes and
					// falls back to the extension, while a negative offset makes Seek throw, and
					// the catch below then returns NotExecutable.
					if (!TryReadNtHeaders(fileStream, dosHeader, out ntHeaders) || ntHeaders.Signature != IMAGE_NT_SIGNATURE)
					{
						return FromExt(file);
					}

					if ((ntHeaders.FileHeader.Characteristics & IMAGE_FILE_DLL) == IMAGE_FILE_DLL)
					{
						return ExecutableFileType.WindowsExecutablePE;
					}

					switch (ntHeaders.FileHeader.Machine)
					{
						case IMAGE_FILE_MACHINE_I386:
							IMAGE_NT_HEADERS32 ntHeaders32;
							// The headers are reread from the same offset in the larger 32-bit
							// layout: 24 bytes of signature and file header plus a 96-byte
							// optional header. Only that reread's Magic decides the result.
							if (!TryReadNtHeader32(fileStream, dosHeader, out ntHeaders32))
							{
								return FromExt(file);
							}

							return ntHeaders32.OptionalHeader.Magic == IMAGE_NT_OPTIONAL_HDR32_MAGIC
								? ExecutableFileType.WindowsExecutablePE
								: FromExt(file);

						case IMAGE_FILE_MACHINE_IA64:
						case IMAGE_FILE_MACHINE_AMD64:
							IMAGE_NT_HEADERS64 ntHeaders64;
							// The 64-bit layout is 136 bytes: the same 24-byte prefix plus a
							// 112-byte optional header whose ImageBase and stack and heap sizes
							// are eight bytes wide.
							if (!TryReadNtHeader64(fileStream, dosHeader, out ntHeaders64))
							{
								return FromExt(file);
							}

							return ntHeaders64.OptionalHeader.Magic == IMAGE_NT_OPTIONAL_HDR64_MAGIC
								? ExecutableFileType.WindowsExecutablePE
								: FromExt(file);
						default:
							return FromExt(file);
					}

				}
			}
			catch
			{
				// Any I/O or marshaling exception, such as from an unreadable file, yields
				// NotExecutable instead of the extension fallback.
				return ExecutableFileType.NotExecutable;
			}
		}

		private static ExecutableFileType FromExt(string path)
		{
			// Path.GetExtension keeps the leading dot, which matches the list's entries; a name
			// without an extension returns empty and is NotExecutable.
			var extension = Path.GetExtension(path);
			if (string.IsNullOrEmpty(extension))
			{
				return ExecutableFileType.NotExecutable;
			}

			if (!_ExtList.Contains(extension))
			{
				return ExecutableFileType.NotExecutable;
			}

			return ExecutableFileType.WindowsExecutablePE;
		}

		private static bool TryReadDosHeader(Stream stream, out IMAGE_DOS_HEADER dosHeader)
		{
			// Each reader seeks explicitly before reading, so the calls do not depend on where the
			// previous read left the shared stream.
			stream.Seek(0, SeekOrigin.Begin);
			return TryReadStruct(stream, out dosHeader);
		}

		private static bool TryReadNtHeaders(Stream stream, IMAGE_DOS_HEADER dosHeader, out IMAGE_NT_HEADERS ntHeaders)
		{
			stream.Seek(dosHeader.e_lfanew, SeekOrigin.Begin);
			return TryReadStruct(stream, out ntHeaders);
		}

		private static bool TryReadNtHeader32(Stream stream, IMAGE_DOS_HEADER dosHeader, out IMAGE_NT_HEADERS32 ntHeaders32)
		{
			stream.Seek(dosHeader.e_lfanew, SeekOrigin.Begin);
			return TryReadStruct(stream, out ntHeaders32);
		}

		private static bool TryReadNtHeader64(Stream stream, IMAGE_DOS_HEADER dosHeader, out IMAGE_NT_HEADERS64 ntHeaders64)
		{
			stream.Seek(dosHeader.e_lfanew, SeekOrigin.Begin);
			return TryReadStruct(stream, out ntHeaders64);
		}

		/// <summary>
		/// Reads exactly Marshal.SizeOf(T) bytes from the current position and copies them through
		/// unmanaged memory into a T laid out in declaration order. A short read returns false and
		/// sets item to default. The finally frees the buffer whenever it was allocated, on
		/// success, on failure and on exceptions.
		/// </summary>
		private static bool TryReadStruct<T>(Stream stream, out T item)
		{
			var ptr = IntPtr.Zero;
			try
			{
				var itemSize = Marshal.SizeOf(typeof(T));
				var data = new byte[itemSize];

				ptr = Marshal.AllocCoTaskMem(itemSize);
				if (stream.Read(data, 0, itemSize) != itemSize)
				{
					item = default(T);
					return false;
				}

				Marshal.Copy(data, 0, ptr, itemSize);
				item = (T)Marshal.PtrToStructure(ptr, typeof(T));
				return true;
			}
			finally
			{
				if (ptr != IntPtr.Zero)
				{
					Marshal.FreeCoTaskMem(ptr);
				}
			}
		}

		/// <summary>
		/// Declaration order gives the 64-byte DOS header: fourteen ushorts take 28 bytes, two
		/// uints cover four reserved words, the two OEM ushorts follow, five uints cover ten
		/// reserved words, and e_lfanew sits at offset 60.
		/// </summary>
		private struct IMAGE_DOS_HEADER
		{      // DOS .EXE header
			internal readonly ushort e_magic;          // Magic number
			readonly ushort e_cblp;           // Bytes on last page of file
			readonly ushort e_cp;             // Pages in file
			readonly ushort e_crlc;           // Relocations
			readonly ushort e_cparhdr;        // Size of header in paragraphs
			readonly ushort e_minalloc;       // Minimum extra paragraphs needed
			readonly ushort e_maxalloc;       // Maximum extra paragraphs needed
			readonly ushort e_ss;             // Initial (relative) SS value
			readonly ushort e_sp;             // Initial SP value
			readonly ushort e_csum;           // Checksum
			readonly ushort e_ip;             // Initial IP value
			readonly ushort e_cs;             // Initial (relative) CS value
			readonly ushort e_lfarlc;         // File address of relocation table
			readonly ushort e_ovno;           // Overlay number
			readonly uint e_res1a;            // Reserved words
			readonly uint e_res1b;
			readonly ushort e_oemid;          // OEM identifier (for e_oeminfo)
			readonly ushort e_oeminfo;        // OEM information; e_oemid specific
			readonly uint e_res2a;            // Reserved words
			readonly uint e_res2b;
			readonly uint e_res2c;
			readonly uint e_res2d;
			readonly uint e_res2e;
			internal readonly int e_lfanew;             // File address of new exe header
		}

		/// <summary>
		/// Twenty bytes in declaration order; the classifier reads only Machine and
		/// Characteristics.
		/// </summary>
		private struct IMAGE_FILE_HEADER
		{
			internal readonly ushort Machine;
			readonly ushort NumberOfSections;
			readonly uint TimeDateStamp;
			readonly uint PointerToSymbolTable;
			readonly uint NumberOfSymbols;
			readonly ushort SizeOfOptionalHeader;
			internal readonly ushort Characteristics;
		}

		/// <summary>
		/// Signature plus file header, 24 bytes in all, which is enough for the first PE check
		/// before the optional header's width is known.
		/// </summary>
		private struct IMAGE_NT_HEADERS
		{
			internal readonly uint Signature;
			internal IMAGE_FILE_HEADER FileHeader;
		}

		private struct IMAGE_NT_HEADERS32
		{
			readonly uint Signature;
			readonly IMAGE_FILE_HEADER FileHeader;
			internal IMAGE_OPTIONAL_HEADER32 OptionalHeader;
		}

		private struct IMAGE_NT_HEADERS64
		{
			readonly uint Signature;
			readonly IMAGE_FILE_HEADER FileHeader;
			internal IMAGE_OPTIONAL_HEADER64 OptionalHeader;
		}

		private struct IMAGE_OPTIONAL_HEADER32
		{
			internal readonly ushort Magic;
			readonly byte MajorLinkerVersion;
			readonly byte MinorLinkerVersion;
			readonly uint SizeOfCode;
			readonly uint SizeOfInitializedData;
			readonly uint SizeOfUninitializedData;
			readonly uint AddressOfEntryPoint;
			readonly uint BaseOfCode;
			readonly uint BaseOfData;
			readonly uint ImageBase;
			readonly uint SectionAlignment;
			readonly uint FileAlignment;
			readonly ushort MajorOperatingSystemVersion;
			readonly ushort MinorOperatingSystemVersion;
			readonly ushort MajorImageVersion;
			readonly ushort MinorImageVersion;
			readonly ushort MajorSubsystemVersion;
			readonly ushort MinorSubsystemVersion;
			readonly uint Win32VersionValue;
			readonly uint SizeOfImage;
			readonly uint SizeOfHeaders;
			readonly uint CheckSum;
			readonly ushort Subsystem;
			readonly ushort DllCharacteristics;
			readonly uint SizeOfStackReserve;
			readonly uint SizeOfStackCommit;
			readonly uint SizeOfHeapReserve;
			readonly uint SizeOfHeapCommit;
			readonly uint LoaderFlags;
			readonly uint NumberOfRvaAndSizes;
		}

		private struct IMAGE_OPTIONAL_HEADER64
		{
			internal readonly ushort Magic;
			readonly byte MajorLinkerVersion;
			readonly byte MinorLinkerVersion;
			readonly uint SizeOfCode;
			readonly uint SizeOfInitializedData;
			readonly uint SizeOfUninitializedData;
			readonly uint AddressOfEntryPoint;
			readonly uint BaseOfCode;
			readonly ulong ImageBase;
			readonly uint SectionAlignment;
			readonly uint FileAlignment;
			readonly ushort MajorOperatingSystemVersion;
			readonly ushort MinorOperatingSystemVersion;
			readonly ushort MajorImageVersion;
			readonly ushort MinorImageVersion;
			readonly ushort MajorSubsystemVersion;
			readonly ushort MinorSubsystemVersion;
			readonly uint Win32VersionValue;
			readonly uint SizeOfImage;
			readonly uint SizeOfHeaders;
			readonly uint CheckSum;
			readonly ushort Subsystem;
			readonly ushort DllCharacteristics;
			readonly ulong SizeOfStackReserve;
			readonly ulong SizeOfStackCommit;
			readonly ulong SizeOfHeapReserve;
			readonly ulong SizeOfHeapCommit;
			readonly uint LoaderFlags;
			readonly uint NumberOfRvaAndSizes;
		}
	}
}
