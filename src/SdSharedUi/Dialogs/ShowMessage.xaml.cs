/*
 * Code-behind for the message dialog window. The constructor that takes an SdMessageBox places the
 * window over the main window and titles it with the tool name. It builds a ShowMessageVm that
 * holds this window as its closer, and it binds the text, the icon and the three buttons while the
 * window is active. Close lets the view model end the dialog with a result.
 */
using System.Reactive.Disposables;
using System.Windows;
using Prop = Diag.Properties;
using ReactiveUI;

namespace Diag.Ui.Dialogs {

	/// <inheritdoc cref="IClose" />
	/// <summary>
	/// Interaction logic for ShowMessage.xaml
	/// </summary>
	public partial class ShowMessage : IClose {

		public ShowMessage() {
		}

		public ShowMessage( SdMessageBox ui ) {
			InitializeComponent();

			Owner = Application.Current.MainWindow;
			Title = Prop.Current.ToolName;

			ViewModel = new ShowMessageVm( ui, this );

			this.WhenActivated( disposables => {
				// The visibility bindings convert true to Visible and false to Collapsed, so
				// hidden buttons and a missing icon take up no space.
				this.Bind( ViewModel, vm => vm.StatusIcon, v => v.statusIconImage.Source ).DisposeWith( disposables );
				this.OneWayBind( ViewModel, vm => vm.IsStatusIconDisplayed, v => v.statusIconImage.Visibility,
					BooleanToVisibilityHint.None ).DisposeWith( disposables );

				this.OneWayBind( ViewModel, vm => vm.MessageBoxText, v => v.textBlock.Text ).DisposeWith( disposables );

				this.OneWayBind( ViewModel, vm => vm.YesButton.Cmd, v => v.yesButton.Command ).DisposeWith( disposables );
				this.OneWayBind( ViewModel, vm => vm.YesButton.Title, v => v.yesButton.Content ).DisposeWith( disposables );
				this.OneWayBind( ViewModel, vm => vm.YesButton.IsVisible, v => v.yesButton.Visibility ).DisposeWith( disposables );

				this.OneWayBind( ViewModel, vm => vm.NoButton.Cmd, v => v.noButton.Command ).DisposeWith( disposables );
				this.OneWayBind( ViewModel, vm => vm.NoButton.Title, v => v.noButton.Content ).DisposeWith( disposables );
				this.OneWayBind( ViewModel, vm => vm.NoButton.IsVisible, v => v.noButton.Visibility ).DisposeWith( disposables );

				this.OneWayBind( ViewModel, vm => vm.CancelButton.Cmd, v => v.cancelButton.Command ).DisposeWith( disposables );
				this.OneWayBind( ViewModel, vm => vm.CancelButton.Title, v => v.cancelButton.Content ).DisposeWith( disposables );
				this.OneWayBind( ViewModel, vm => vm.CancelButton.IsVisible, v => v.cancelButton.Visibility ).DisposeWith( disposables );

			} );
		}

		public void Close( bool? result ) {
			// Setting DialogResult requires that the window was opened with ShowDialog. The value
			// set here becomes what ShowDialog returns.
			DialogResult = result;
			Close();
		}
	}
}
