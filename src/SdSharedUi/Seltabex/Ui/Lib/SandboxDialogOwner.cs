using System;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using Diag.Sandbox;
using Diag;

namespace Seltabex.Ui.Lib {
	public static class SandboxDialogOwner {
		/// <summary>Main window handle of the host, passed to the broker. 0 = top-level.</summary>
		public static long MainWindowHandle() {
			try {
				Window main = Application.Current?.MainWindow;
				if(main == null) return 0;
				IntPtr h = new WindowInteropHelper(main).Handle;
				return h == IntPtr.Zero ? 0 : h.ToInt64();
			} catch(Exception ex) {
				LogFile.Current.Write(ex, "Could not resolve the main window handle for the broker");
				return 0;
			}
		}

		/// <summary>
		/// Run a broker (out-of-proc) dialog call from the UI thread WITHOUT freezing the window. The broker
		/// shows its dialog and the helper WaitsForExit; invoking that synchronously on the WPF UI thread (or a
		/// pool thread pinned by .Result) prevents the dialog's HWND from processing its initial paint /
		/// WM_ACTIVATE, so it renders blank and the port timed out. We run the call on a ThreadPool thread and
		/// PUMP a nested DispatcherFrame on the UI thread until it finishes — the UI keeps repainting and the
		/// message loop keeps running, so the browser dialog gets its window messages. Returns the result.
		/// </summary>
		public static T InvokeWithMessagePump<T>(Func<T> brokerCall) where T : class {
			if(brokerCall == null) throw new ArgumentNullException(nameof(brokerCall));
			Dispatcher dispatcher = Application.Current?.Dispatcher;
			// Off the UI thread there is no message loop to keep alive, so the call blocks
			// directly on the caller's thread.
			if(dispatcher == null || !dispatcher.CheckAccess()) {
				// Not on the UI thread (or no dispatcher): nothing to freeze, call directly.
				return brokerCall();
			}

			Window main = Application.Current.MainWindow;
			// With no main window, wasEnabled is true, so the restore step below has nothing to
			// undo.
			bool wasEnabled = main == null || main.IsEnabled;
			if(main != null)
				main.IsEnabled = false;

			T result = null;
			Exception failure = null;
			DispatcherFrame frame = new DispatcherFrame();

			ThreadPool.QueueUserWorkItem(_ => {
				try {
					result = brokerCall();
				} catch(Exception ex) {
					failure = ex;
				} finally {
					// Tell the nested dispatcher frame (running on the UI thread) to end.
					dispatcher.BeginInvoke((Delegate)new Action(() => frame.Continue = false));
				}
			});

			try {
				Dispatcher.PushFrame(frame);
			} finally {
				// Restored in finally so the window is re-enabled even if pushing the frame
				// throws.
				if(main != null)
					main.IsEnabled = wasEnabled;
			}

			// Failures are logged and swallowed; callers see a null result and must treat it like
			// a cancel.
			if(failure != null)
				LogFile.Current.Write(failure, "Brokered dialog call failed");

			return result;
		}
	}
}
