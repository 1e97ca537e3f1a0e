using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Text;

using ReactiveUI;

namespace Diag.Collect.Win.Dialogs {
	/// <summary>
	/// Interaction logic for ShowCmdLineHelp.xaml
	/// </summary>
	public partial class ShowCmdLineHelp : ReactiveWindow<ShowCmdLineHelpVm> {

		public ShowCmdLineHelp() {
			InitializeComponent();
			// Requires the main window to exist already, because CenterOwner in the XAML places
			// the dialog relative to it.
			Owner = Application.Current.MainWindow;
			Title = Diag.Properties.Current.ToolName;
			ViewModel = new ShowCmdLineHelpVm();

			// The activation block is empty, so nothing is tied to the window's lifetime.
			this.WhenActivated(
				(Action<IDisposable> disposables) => {
				}
			);

			// Load the rtf file into the control
			SetRtf();
		}

		private void ExitClick(object sender, RoutedEventArgs e) {
			Close();
		}

		// Read the contents of the CmdLine.rtf file into the text control
		private void SetRtf() {

			try {
				Assembly assembly = Assembly.GetExecutingAssembly();
				// The manifest name comes from the default namespace plus the folder path, so
				// moving or renaming the file changes this string.
				string resource = "Diag.Collect.Win.Dialogs.ShowCmdLineHelp.CmdLine.rtf";

				using( Stream stream = assembly.GetManifestResourceStream(resource) ) {
					using( StreamReader reader = new StreamReader(stream) ) {
						string contents = reader.ReadToEnd();

						// Put the contents into a stream
						using( MemoryStream rtf = new MemoryStream(Encoding.UTF8.GetBytes(contents)) ) {
							// Rewinds to the start so that Load reads from the first byte.
							rtf.Position = 0;

							// Insert the rtf into the control
							helpTextBox.SelectAll();
							// Replacing the full selection swaps out whatever was in the box
							// instead of inserting at the caret.
							helpTextBox.Selection.Load(rtf, DataFormats.Rtf);
						}
					}
				}

			} catch( Exception e ) {
				// Any failure, including a missing resource, is logged and the dialog opens with
				// an empty text box.
				LogFile.Current.Write(e, null, false);
			}

		}

	}
}
