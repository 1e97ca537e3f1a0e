using System;

namespace Diag.Collect.Win.Api
{
	/// <summary>
	/// Where a dump is written from: the handle of the process to dump, and the callback handed to
	/// the dump writer (LiveProcessDumpSource gives none).
	/// </summary>
	internal interface IDumpSource
	{
		nint Handle { get; }

		/// <summary>
		/// Sets callbackPointer for the dump writer; dispose the result once the dump is written.
		/// </summary>
		IDisposable AcquireCallback(bool isMiniDump, out IntPtr callbackPointer);
	}
}
