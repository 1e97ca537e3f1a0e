/*
 * Dialog window owned by the main window and titled with the tool name, which shows the view
 * model's Filename in a text box. Close sets DialogResult and then closes the window.
 */
using System.Reactive.Disposables;
using System.Windows;
using ReactiveUI;
using Prop = Diag.Properties;

namespace Diag.Ui.Dialogs {
	/// <inheritdoc cref="IClose" />
	/// <summary>
	/// Interaction logic for ShowNotCollected.xaml
	/// </summary>
	public partial class ShowNotCollected : IClose {

		public ShowNotCollected() {

			InitializeComponent();

			Owner = Application.Current.MainWindow;
			Title = Prop.Current.ToolName;

			ViewModel = new ShowNotCollectedVm( this );

			this.WhenActivated( disposables => {
				this.OneWayBind( ViewModel, vm => vm.Filename, v => v.fileTextBox.Text ).DisposeWith( disposables );
			} );
		}

		public void Close( bool? result ) {
			DialogResult = result;
			Close();
		}
	}
}
