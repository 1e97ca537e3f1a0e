// Stand-in for the part of the Vanara.PInvoke.WinTrust package that this code calls (not served here):
// the catalog hash functions of wintrust.dll, which hash a file the way its catalog signature does.
using System;
using System.Runtime.InteropServices;

namespace Vanara.PInvoke
{
	public static class WinTrust
	{
		private const string Lib = "wintrust.dll";

		/// <summary>
		/// Hashes the open file hFile into pbHash; pcbHash goes in as the buffer size and comes back
		/// as the hash length.
		/// </summary>
		[DllImport(Lib, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool CryptCATAdminCalcHashFromFileHandle(SafeHandle hFile, ref uint pcbHash, SafeHandle pbHash, uint dwFlags = 0);

		/// <summary>
		/// As CryptCATAdminCalcHashFromFileHandle, with the hash algorithm of the catalog admin
		/// context hCatAdmin (Windows 8 and later).
		/// </summary>
		[DllImport(Lib, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool CryptCATAdminCalcHashFromFileHandle2(IntPtr hCatAdmin, SafeHandle hFile, ref uint pcbHash, SafeHandle pbHash, uint dwFlags = 0);
	}
}
