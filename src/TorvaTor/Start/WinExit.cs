using System.Windows;

using Diag.Collect.Win.Lib;
using Diag.Lib;

namespace Diag.Collect.Win.Start {
	internal class WinExit {
		internal static void OnExit(ExitEventArgs e) {
			// The reboot uses an automatic login, so if we're rebooting, the relevant
			//	state must remain intact.
			if (SdRebooter.IsRebooting) {
				// This exit code is what tells the next run that the process ended for a reboot
				// and not a normal exit.
				e.ApplicationExitCode = SdRebooter.MagicExitCode;
			} else {
				// Normal shutdown
				SdRebooter.CleanUp();
				// Only a normal exit clears the reboot request, so an interrupted reboot still
				// leaves it recorded.
				Diag.Properties.Current.UserData?.Delete();
			}

			// Runs on both paths, after the reboot decision has been made.
			DllVerify.ReleaseAllFileHandles();
		}
	}
}
