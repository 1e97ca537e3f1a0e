using System.Reactive.Disposables;
using System.Windows;
using ReactiveUI;

namespace Diag.Ui.Pages;

/// <summary>
/// Shows a <see cref="InformationsTabVm"/>. The inner control takes this tab's DataContext and picks its own
/// view model out of the tab view model.
/// </summary>
public partial class InformationsTab : ReactiveUserControl<InformationsTabVm>
{
	public InformationsTab() {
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

		if (DataContext is InformationsTabVm vm)
			ViewModel = vm;
	}
}
