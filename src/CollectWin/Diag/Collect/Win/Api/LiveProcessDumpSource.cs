/*
 * Wraps a raw process handle as a dump source that supplies no callback. AcquireCallback always
 * returns a zero pointer and the shared do-nothing disposable, and disposing the source does
 * nothing.
 */
using System;

namespace Diag.Collect.Win.Api
{
	internal sealed class NoOpDisposable : IDisposable{
		internal static readonly NoOpDisposable Instance = new NoOpDisposable();
		public void Dispose(){}
	}

	internal sealed class LiveProcessDumpSource : IDumpSource, IDisposable{
		public LiveProcessDumpSource(nint processHandle)
		{
			this.Handle = processHandle;
		}

		public nint Handle { get; }

		public IDisposable AcquireCallback(bool isMiniDump, out IntPtr callbackPointer)
		{
			callbackPointer = IntPtr.Zero;
			return NoOpDisposable.Instance;
		}
		public void Dispose(){

		}
	}
}
