/*
 * Header strip above a tab that creates its own TopOfTabVm instead of using DataContext and, while
 * active, binds path text, button image, visibility and command to it.
 */
using System.Reactive.Disposables;
using System.Windows;
using ReactiveUI;

namespace Diag.Ui.Pages;

/// <summary>
/// Interaction logic for TopOfTab.xaml
/// </summary>
public partial class TopOfTab : ReactiveUserControl<TopOfTabVm>
{
	public TopOfTab() {
		InitializeComponent();

		ViewModel = new TopOfTabVm();

		this.WhenActivated((disposables) => {
			this
				.OneWayBind(ViewModel, vm => vm.TabViewModel.TabPath, v => v.tabPath.Text)
				.DisposeWith(disposables);

			// One source feeds both the button image and its background brush.
			this
				.Bind(ViewModel, vm => vm.ButtonImageSource, v => v.buttonContentImage.Source)
				.DisposeWith(disposables);

			this
				.Bind(ViewModel, vm => vm.ButtonImageSource, v => v.buttonBackgroundImage.ImageSource)
				.DisposeWith(disposables);

			// The converter maps true to Visible and false to Collapsed.
			this
				.OneWayBind(ViewModel, vm => vm.IsButtonDisplayed, v => v.button.Visibility, new BooleanToVisibilityTypeConverter())
				.DisposeWith(disposables);

			this
				.OneWayBind(ViewModel, vm => vm.ErrorsCmd, v => v.button.Command)
				.DisposeWith(disposables);
		});
	}
}
