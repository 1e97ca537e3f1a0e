using System;
using System.IO;
using Diag.Lib;
using Sandbox = Diag.Sandbox;
/// <summary> SdFolderBrowserDialog extends the default Vista dialog.  It remembers the last folder used so it can default
/// to it the next time it is used. </summary>

namespace Seltabex.Ui.Lib {
	public class SdFolderBrowserDialog {
		/// <summary>
		/// Shared by every caller in the process and updated only after a successful pick.
		/// </summary>
		private static string _mostRecentFolder;

		public static string ShowDialog() {
			return ShowDialog(string.Empty);
		}

		/// <summary>
		/// An empty or null description keeps the dialog's default text; initialPath overrides the
		/// remembered folder.
		/// </summary>
		public static string ShowDialog(string description, string initialPath = null) {
			if(Sandbox.SandboxServices.IsSandboxed) {
				return ShowDialogViaBroker(description, initialPath);
			}

			Ookii.Dialogs.Wpf.VistaFolderBrowserDialog browserDialog = new Ookii.Dialogs.Wpf.VistaFolderBrowserDialog();

			if(!description.IsNullOrEmpty())
				browserDialog.Description = description;

			browserDialog.SelectedPath = !initialPath.IsNullOrEmpty()
				? SdFileLib.GetDeepestExistingDirectory(initialPath)
				: _mostRecentFolder;

			browserDialog.RootFolder = Environment.SpecialFolder.Desktop;

			if(browserDialog.ShowDialog() == true) {
				_mostRecentFolder = browserDialog.SelectedPath;
				return browserDialog.SelectedPath;
			}

			// Cancel returns an empty string, never null, and leaves the remembered folder
			// unchanged.
			return string.Empty;
		}

		/// <summary>Sandboxed path: choose a folder via the privileged broker.</summary>
		private static string ShowDialogViaBroker(string description, string initialPath) {
			string start = !initialPath.IsNullOrEmpty()
				? SdFileLib.GetDeepestExistingDirectory(initialPath)
				: _mostRecentFolder;

			// Lets the broker's dialog take the foreground above this window.
			Sandbox.SandboxServices.AllowOuterForeground();
			long ownerHwnd = SandboxDialogOwner.MainWindowHandle();
			// InvokeWithMessagePump keeps the UI repainting and a nested message loop running while the
			// broker's dialog is up, so it renders and gets input (a bare synchronous call freezes the
			// thread and the dialog HWND never paints — the port timed out).
			Sandbox.PickPathResponse resp = SandboxDialogOwner.InvokeWithMessagePump(() =>
				Sandbox.SandboxServices.PickFolder(description, start, ownerHwnd));

			// A null response, broker error, cancel or empty path all return an empty string with
			// no message to the user.
			if(resp == null || !resp.Ok || resp.Cancelled || resp.Path.IsNullOrEmpty())
				return string.Empty;

			_mostRecentFolder = resp.Path;
			return resp.Path;
		}
	}
}
