using System.Reactive.Disposables;
using System.Windows;
using ReactiveUI;

namespace Diag.Ui.Pages;

/// <summary>
/// Shows a <see cref="EditorItemTabVm"/>. The inner control takes this tab's DataContext and picks its own
/// view model out of the tab view model.
/// </summary>
public partial class EditorItemTab : ReactiveUserControl<EditorItemTabVm>
{
	public EditorItemTab() {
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

		if (DataContext is EditorItemTabVm vm)
			ViewModel = vm;
	}
}
