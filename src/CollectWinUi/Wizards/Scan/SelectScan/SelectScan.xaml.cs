/*
 * View for choosing a scan. On activation it binds the section title both ways and the scan
 * options one way, and both bindings are released on deactivation; a radio button click records
 * its option as the selection.
 */
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using ReactiveUI;
using Diag.Collect.Win.Ui.Wizards;

namespace Diag.Collect.Win.Ui.Wizards.Scan.SelectScan
{
	public partial class SelectScan : ReactiveUserControl<SelectScanVm>
	{
		public SelectScan()
		{
			InitializeComponent();

			this.WhenActivated(disposables =>
			{
				this.Bind(ViewModel,
						vm => vm.SectionTitle,
						v => v.sectionTitle.Text)
					.DisposeWith(disposables);
				this.OneWayBind(ViewModel,
						vm => vm.ScanTypes,
						v => v.items.ItemsSource)
					.DisposeWith(disposables);
			});
		}

		private void RadioButton_OnClick(object sender, RoutedEventArgs e)
		{
			if (ViewModel != null)
			{
				// A Tag that is not a ScanType yields null here.
				ViewModel.Selected = ((RadioButton) sender).Tag as ScanType;
			}
		}
	}
}
