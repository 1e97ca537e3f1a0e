/*
 * RocksDb tab code-behind: ViewModel follows DataContext, and while the tab is active TabPath
 * fills tabPath and RocksDbVm becomes the rocksDb control's DataContext.
 */
using System.Reactive.Disposables;
using System.Windows;
using Diag.Ui.CustomControls;
using ReactiveUI;

namespace Diag.Ui.Pages;

/// <summary>
/// Interaction logic for RocksDbTab.xaml
/// </summary>
public partial class RocksDbTab : ReactiveUserControl<RocksDbTabVm>
{
	public RocksDbTab() {
		InitializeComponent();
		DataContextChanged += ViewDataContextChanged;

		// The bindings are added to disposables, so they end when the view deactivates.
		this.WhenActivated((disposables) => {
			this
				.OneWayBind(ViewModel, vm => vm.TabPath, v => v.tabPath.Text)
				.DisposeWith(disposables);

		this
			.Bind(ViewModel, vm => vm.RocksDbVm, v => v.rocksDb.DataContext)
			.DisposeWith(disposables);
		});
	}

	void ViewDataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
		// On null, the handler unsubscribes itself, so ViewModel stops following later changes.
		if (DataContext == null) {
			DataContextChanged -= ViewDataContextChanged;
			return;
		}

		ViewModel = DataContext as RocksDbTabVm;
	}
}
