using System.Reactive.Disposables;
using System.Windows;
using ReactiveUI;

namespace Diag.Ui.Pages;

/// <summary>
/// Shows a <see cref="ExplorerTabVm"/>. The inner control takes this tab's DataContext and picks its own
/// view model out of the tab view model.
/// </summary>
public partial class ExplorerTab : ReactiveUserControl<ExplorerTabVm>
{
	public ExplorerTab() {
		InitializeComponent();
		DataContextChanged += ViewDataContextChanged;

		this.WhenActivated((disposables) => {
			this
				.OneWayBind(ViewModel, vm => vm.TabPath, v => v.tabPath.Text)
				.DisposeWith(disposables);
		});
	}

	void ViewDataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
		if (DataContext == null) {
			DataContextChanged -= ViewDataContextChanged;
			return;
		}

		if (DataContext is ExplorerTabVm vm)
			ViewModel = vm;
	}
}
