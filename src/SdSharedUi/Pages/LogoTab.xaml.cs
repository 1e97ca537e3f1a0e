/*
 * Logo tab code-behind: ViewModel follows DataContext, and while the tab is active its TabPath is
 * shown in tabPath.
 */
using System.Reactive.Disposables;
using System.Windows;
using ReactiveUI;

namespace Diag.Ui.Pages;

/// <summary>
/// Interaction logic for LogoTab.xaml
/// </summary>
public partial class LogoTab : ReactiveUserControl<LogoTabVm>
{
	public LogoTab() {
		InitializeComponent();
		DataContextChanged += ViewDataContextChanged;

		this.WhenActivated((disposables) => {
			this
				.OneWayBind(ViewModel, vm => vm.TabPath, v => v.tabPath.Text)
				.DisposeWith(disposables);
		});
	}

	void ViewDataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
		// On null, the handler unsubscribes itself, so later DataContext changes no longer update
		// ViewModel.
		if (DataContext == null) {
			DataContextChanged -= ViewDataContextChanged;
			return;
		}

		ViewModel = DataContext as LogoTabVm;
	}
}
