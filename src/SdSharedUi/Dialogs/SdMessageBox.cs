/*
 * Shows a modal message dialog in place of the standard WPF message box. Each Show overload packs
 * its arguments into an SdMessageBox instance, hands it to a new ShowMessage window and blocks in
 * ShowDialog until that window closes. The shorter overloads pass an empty caption and None for
 * icon, default result and options to the private six-argument form. The answer comes from the
 * dialog's view model, which records the clicked button.
 */
using System.Windows;
using Diag.Ui.Images;
using ReactiveUI;
using Prop = Diag.Properties;

namespace Diag.Ui.Dialogs {
	/// <summary>
	/// This provides a message box replacement shown as a dialog of the application.
	/// </summary>
	public class SdMessageBox {

		public string MessageBoxText { get; set; }

		public string Caption { get; set; }

		public MessageBoxButton Button { get; set; }

		public MessageBoxImage Icon { get; set; }

		public MessageBoxResult DefaultResult { get; set; }

		public MessageBoxOptions Options { get; set; }

		public static MessageBoxResult Show(
			string messageBoxText,
			MessageBoxButton button,
			MessageBoxImage icon,
			MessageBoxResult defaultResult,
			MessageBoxOptions options
		) {

			var ui = new SdMessageBox {
				MessageBoxText = messageBoxText,
				Caption = string.Empty,
				Button = button,
				Icon = icon,
				DefaultResult = defaultResult,
				Options = options
			};

			var dlg = new ShowMessage( ui );
			var result = dlg.ShowDialog();

			// When ShowDialog yields no value, the caller's defaultResult is returned. Otherwise
			// the view model's MessageBoxResult is returned, and it stays None unless a button's
			// Clicked set it.
			return !result.HasValue ? defaultResult : dlg.ViewModel.MessageBoxResult;
		}

		public static MessageBoxResult Show(
			string messageBoxText,
			MessageBoxButton button,
			MessageBoxImage icon,
			MessageBoxResult defaultResult
		) {
			return Show(
				messageBoxText,
				string.Empty,
				button,
				icon,
				defaultResult,
				MessageBoxOptions.None
			);
		}

		public static MessageBoxResult Show(
			string messageBoxText,
			MessageBoxButton button,
			MessageBoxImage icon
		) {
			return Show(
				messageBoxText,
				string.Empty,
				button,
				icon,
				MessageBoxResult.None,
				MessageBoxOptions.None
			);
		}

		public static MessageBoxResult Show(
			string messageBoxText,
			MessageBoxButton button
		) {
			// For example, Show("Continue?", MessageBoxButton.OKCancel) arrives here with text
			// "Continue?", an empty caption, no icon, a default result of None and options of
			// None.
			return Show(
				messageBoxText,
				string.Empty,
				button,
				MessageBoxImage.None,
				MessageBoxResult.None,
				MessageBoxOptions.None
			);
		}

		public static MessageBoxResult Show( string messageBoxText ) {
			return Show(
				messageBoxText,
				string.Empty,
				MessageBoxButton.OK,
				MessageBoxImage.None,
				MessageBoxResult.None,
				MessageBoxOptions.None
			);
		}

		static MessageBoxResult Show(
			string messageBoxText,
			string caption,
			MessageBoxButton button,
			MessageBoxImage icon,
			MessageBoxResult defaultResult,
			MessageBoxOptions options
		) {

			var ui = new SdMessageBox {
				MessageBoxText = messageBoxText,
				Caption = caption,
				Button = button,
				Icon = icon,
				DefaultResult = defaultResult,
				Options = options
			};

			var dlg = new ShowMessage( ui );
			var result = dlg.ShowDialog();

			return !result.HasValue ? defaultResult : dlg.ViewModel.MessageBoxResult;
		}
	}
}
