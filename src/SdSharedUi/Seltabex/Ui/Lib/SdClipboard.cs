using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;

namespace Seltabex.Ui.Lib {
	/// <summary>
	/// Clipboard writes that retry briefly and, on a thread without STA access, replay on the WPF
	/// dispatcher; any final failure is shown to the user rather than thrown.
	/// </summary>
	public class SdClipboard {
		public static void SetData(string format, object data) {
			// Copy to the clipboard.  Occasionally, this fails if there is an clipboard managing app and due to an
			// under-the-hood COM exception where the clipboard is temporarily locked by another process.  msAccess
			// provides the described workaround: loop trying to set the data, ignoring all exceptions.
			Exception    ex;
			DoSetData(format, data, out ex);
			// ThreadStateException means the caller's thread cannot own the clipboard, so the same
			// attempt is replayed once on the UI thread.
			if(ex is ThreadStateException) {
				ex = null;
				try {
					Application.Current.Dispatcher.Invoke(() => DoSetData(format, data, out ex));
				} catch(Exception e) {
					ex = e;
				}
			}
			if(ex != null) {
				MessageBox.Show("Unable to Access Clipboard. Error: " + ex.Message);
			}
		}

		private static void DoSetData(string format, object data, out Exception ex) {
			ex = null;
			// At most five attempts, 10 ms apart, so a locked clipboard delays the caller by
			// roughly 50 ms before giving up.
			for(int i = 0;i < 5;++i) {
				ex = null;
				try {
					Clipboard.SetData(format, data);
				} catch(Exception e) {
					COMException coex = e as COMException;
					// This error code stops the retries and leaves ex null, so no message box
					// appears for it.
					if(coex is { ErrorCode: -2147221040 }) // user has another clipboard utilty that has crashed
						break;
					else {
						ex = e;
						Thread.Sleep(10);
						continue;
					}
				}
				// Reached only on success; ex was reset at the top of this iteration, so success
				// always reports null.
				break;
			}
		}

		public static void SetText(string text) {
			SetData(DataFormats.UnicodeText, text);
		}

		public static void SetDataObject(object data, bool copy) {
			// Copy to the clipboard.  Occasionally, this fails if there is an clipboard managing app and due to an
			// under-the-hood COM exception where the clipboard is temporarily locked by another process.  msAccess
			// provides the described workaround: loop trying to set the data, ignoring all exceptions.
			Exception    ex;
			DoSetDataObject(data, copy, out ex);
			// Same dispatcher replay as SetData; a ThreadStateException from the replay itself is
			// reported like any other error.
			if(ex is ThreadStateException) {
				ex = null;
				try {
					Application.Current.Dispatcher.Invoke(() => DoSetDataObject(data, copy, out ex));
				} catch(Exception e) {
					ex = e;
				}
			}
			if(ex != null) {
				MessageBox.Show("Unable to Access Clipboard. Error: " + ex.Message);
			}
		}

		private static void DoSetDataObject(object data, bool copy, out Exception ex) {
			ex = null;
			for(int i = 0;i < 5;++i) {
				ex = null;
				try {
					Clipboard.SetDataObject(data, copy);
				} catch(Exception e) {
					COMException coex = e as COMException;
					if(coex is { ErrorCode: -2147221040 }) // user has another clipboard utilty that has crashed
						break;
					else {
						ex = e;
						Thread.Sleep(10);
						continue;
					}
				}
				break;
			}
		}
	}
}
