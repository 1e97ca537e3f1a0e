/*
 * Turns an SdMessageBox request into dialog state: the message text, an optional icon and three
 * button slots. When a button is clicked, it records that button's result before closing the view
 * with true.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Media;
using Diag.Ui.Images;

namespace Diag.Ui.Dialogs {

	public class ShowMessageVm : ViewModel {

		IClose _close;

		public string MessageBoxText { get; set; }

		public ShowMessageButton YesButton { get; set; }
		public ShowMessageButton NoButton { get; set; }
		public ShowMessageButton CancelButton { get; set; }

		public MessageBoxResult MessageBoxResult { get; set; }

		public ImageSource StatusIcon { get; set; }

		public bool IsStatusIconDisplayed { get; set; }

		public ShowMessageVm( SdMessageBox ui, IClose close ) {

			MessageBoxText = ui.MessageBoxText;

			if( ui.Icon != MessageBoxImage.None ) {
				SetStatusIcon( ui.Icon );
			}

			_close = close;
			SetButtons( ui );
		}

		void SetStatusIcon( MessageBoxImage image ) {
			// Only Exclamation gets an icon, and in WPF Warning shares its value. Any other image
			// leaves StatusIcon null and the icon hidden.
			if( image == MessageBoxImage.Exclamation ) {
				StatusIcon = WinUiImage.CreateImageSource( "Warning24.png" );
				IsStatusIconDisplayed = true;
			}
		}

		protected override void OnActivated( CompositeDisposable disposables ) {
		}

		/// <summary>
		/// When one of the dialog buttons is clicked
		/// </summary>
		public void Clicked( MessageBoxResult result ) {
			MessageBoxResult = result;
			_close.Close(true);
		}


		void SetButtons( SdMessageBox ui ) {

			// The first slot serves as either Yes or Ok. YesNo shows Yes and No, and YesNoCancel
			// adds Cancel. OKCancel shows Ok and Cancel, and OK shows Ok alone.
			if( ui.Button == MessageBoxButton.YesNo || ui.Button == MessageBoxButton.YesNoCancel ) {
				YesButton = new ShowMessageButton( this, "Yes", MessageBoxResult.Yes );
			} else {
				YesButton = new ShowMessageButton( this, "Ok", MessageBoxResult.OK );
			}

			if( ui.Button == MessageBoxButton.YesNo || ui.Button == MessageBoxButton.YesNoCancel ) {
				NoButton = new ShowMessageButton( this, "No", MessageBoxResult.No );
			} else {
				// A button made by the parameterless constructor is hidden, and its command does
				// nothing.
				NoButton = new ShowMessageButton();
			}

			if( ui.Button == MessageBoxButton.OKCancel || ui.Button == MessageBoxButton.YesNoCancel ) {
				CancelButton = new ShowMessageButton( this, "Cancel", MessageBoxResult.Cancel );
			} else {
				CancelButton = new ShowMessageButton();
			}
		}
	}
}
