using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using Diag.Collect.Scripts;
using Diag.Database.Models.DalreLin;

namespace Diag.Collect.Win.Api
{
	/// <summary>
	/// Writes the dump of one process for OsMiniDumps into the private temp folder and archives it
	/// with the command's groups and views.
	/// </summary>
	internal sealed class OsMiniDump
	{
		private readonly UserData _userData;
		private readonly OsMiniDumps _osMiniDumps;
		private readonly ArchiveFileForDbWriteCmd _archiveFile;

		[DllImport("dbghelp.dll", SetLastError = true)]
		private static extern bool MiniDumpWriteDump(IntPtr hProcess, uint processId, SafeFileHandle hFile,
			uint dumpType, IntPtr exceptionParam, IntPtr userStreamParam, IntPtr callbackParam);

		public OsMiniDump(UserData userData, OsMiniDumps osMiniDumps)
		{
			_userData = userData;
			_osMiniDumps = osMiniDumps;
			_archiveFile = new ArchiveFileForDbWriteCmd(osMiniDumps, userData);
		}

		/// <summary>
		/// The dump is named after the process and its id (.mdmp for a mini dump, .dmp otherwise)
		/// and written with the given MINIDUMP_TYPE flags; a failed write throws.
		/// </summary>
		public void Create(Process process, OsMiniDumps.MinidumpType flags, bool isMiniDmp)
		{
			var file = Path.Combine(_userData.PrivateTemp.Dir, $"{process.ProcessName}_{process.Id}{(isMiniDmp ? ".mdmp" : ".dmp")}");

			using (var source = new LiveProcessDumpSource(process.Handle))
			using (var stream = new FileStream(file, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
			using (source.AcquireCallback(isMiniDmp, out var callback))
			{
				if (!MiniDumpWriteDump(source.Handle, (uint)process.Id, stream.SafeFileHandle, (uint)flags, IntPtr.Zero, IntPtr.Zero, callback))
					throw new Win32Exception(Marshal.GetLastWin32Error());
			}

			var archiveDbInfo = new ArchiveDbInfo
			{
				SdArchiveFormat = SdArchiveFormat.Binary,
				Groups = _osMiniDumps.Groups,
				Views = _osMiniDumps.Views,
				FamilyShortName = _osMiniDumps.FamilyShortName,
				ProductShortName = _osMiniDumps.ProductShortName
			};
			_archiveFile.ArchiveFile(file, archiveDbInfo, _userData, _osMiniDumps.ProductShortName);
		}
	}
}
