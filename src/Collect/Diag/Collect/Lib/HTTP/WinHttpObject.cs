using System;

namespace Diag.Collect.Lib.HTTP
{
	/// <summary>
	/// Base of the objects that hold a WinHttp handle (session, connection, request).
	/// </summary>
	internal abstract class WinHttpObject
	{
		protected WinHttpObject(IntPtr handle)
		{
			Handle = handle;
		}

		public IntPtr Handle { get; private set; }

		/// <summary>
		/// Returns a handle given back by a WinHttp call, or throws the call's error when it is null.
		/// </summary>
		protected static IntPtr Check(IntPtr handle)
		{
			if (handle == IntPtr.Zero)
			{
				WinHttp.ThrowExceptionForLastError();
			}
			return handle;
		}

		/// <summary>
		/// Throws the error of a WinHttp call that returned false.
		/// </summary>
		protected static void Check(bool ok)
		{
			if (!ok)
			{
				WinHttp.ThrowExceptionForLastError();
			}
		}
	}
}
