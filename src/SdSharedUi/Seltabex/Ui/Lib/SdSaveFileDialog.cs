using System;
using System.IO;
using System.Windows;
using Diag.Lib;
using Sandbox = Diag.Sandbox;
using Microsoft.Win32;

namespace Seltabex.Ui.Lib {
	/// <summary>
	/// Unsandboxed-capable save-file prompt. Under the worker sandbox, <c>SaveFileDialog</c> is routed
	/// through the privileged broker (a targeted PortAccessDenied otherwise).
	/// </summary>
	public static class SdSaveFileDialog {
		/// <summary>
		/// Remembers the last folder across calls; kept separately from the folder-browser history.
		/// </summary>
		private static string _mostRecentFolder;

		/// <summary>
		/// Display a save-file prompt. Returns the chosen full path or an empty string if cancelled.
		/// </summary>
		public static string ShowDialog(string title, string filter, string defaultExt = null,
			string suggestedFileName = null, string initialPath = null) {
			if(Sandbox.SandboxServices.IsSandboxed) {
				return ShowDialogViaBroker(title, filter, defaultExt, suggestedFileName, initialPath);
			}

			SaveFileDialog dialog = new SaveFileDialog {
				Title = title,
				Filter = filter,
				OverwritePrompt = true
			};
			if(!defaultExt.IsNullOrEmpty())
				dialog.DefaultExt = defaultExt;
			if(!suggestedFileName.IsNullOrEmpty())
				dialog.FileName = suggestedFileName;

			// Unlike the folder dialog, the remembered folder is also trimmed to an existing
			// directory before use.
			string dir = !initialPath.IsNullOrEmpty() ? initialPath : _mostRecentFolder;
			if(!dir.IsNullOrEmpty())
				dialog.InitialDirectory = SdFileLib.GetDeepestExistingDirectory(dir);

			if(dialog.ShowDialog() != true)
				return string.Empty;

			// Stores the parent folder, not the file, so the next save opens where this one went.
			_mostRecentFolder = Path.GetDirectoryName(dialog.FileName);
			return dialog.FileName;
		}

		/// <summary>Sandboxed path: broker SaveFileDialog (mutates only the chosen file).</summary>
		private static string ShowDialogViaBroker(string title, string filter, string defaultExt,
			string suggestedFileName, string initialPath) {
			string start = !initialPath.IsNullOrEmpty()
				? SdFileLib.GetDeepestExistingDirectory(initialPath)
				: _mostRecentFolder;

			// Must run before the broker call so its dialog can come to the front.
			Sandbox.SandboxServices.AllowOuterForeground();
			long ownerHwnd = SandboxDialogOwner.MainWindowHandle();
			// InvokeWithMessagePump keeps the UI repainting and a nested message loop running while the
			// broker's dialog is up, so it renders and gets input (a bare synchronous call freezes the
			// thread and the dialog HWND never paints — the port timed out).
			Sandbox.PickPathResponse resp = SandboxDialogOwner.InvokeWithMessagePump(() =>
				Sandbox.SandboxServices.PickSaveFile(title, filter, defaultExt, suggestedFileName, start, ownerHwnd));

			if(resp == null || !resp.Ok || resp.Cancelled || resp.Path.IsNullOrEmpty()) {
				// Only broker failures that carry error text are shown; a plain cancel stays
				// silent.
				if(resp != null && !resp.Ok && !resp.Error.IsNullOrEmpty())
					Diag.Ui.Dialogs.SdMessageBox.Show(resp.Error);
				return string.Empty;
			}

			_mostRecentFolder = Path.GetDirectoryName(resp.Path);
			return resp.Path;
		}
	}
}
