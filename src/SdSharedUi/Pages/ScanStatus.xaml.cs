/*
 * Lists the scans held in the user's data and opens a detail dialog for a scan on double-click.
 * The control creates its own view model from the current user data. While active, it shows either
 * an empty-state element or the scan list, depending on HasScans.
 */
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using ReactiveUI;
using System.Windows.Input;
using Diag.Ui.Dialogs;
using Diag.Ui.Pages;

namespace Diag.Ui.Pages
{
    public partial class ScanStatus : ReactiveUserControl<ScanStatusVm>
    {
        public ScanStatus()
        {
            InitializeComponent();
            ViewModel = new ScanStatusVm(Properties.Current.UserData);
            this.WhenActivated(disposables =>
                {
                    // Inverse shows the no-scans element only while HasScans is false, and the
                    // next binding shows the list in the opposite case.
                    this.OneWayBind(ViewModel, p => p.HasScans, v => v.noScans.Visibility, BooleanToVisibilityHint.Inverse).DisposeWith(disposables);
                    this.OneWayBind(ViewModel, p => p.HasScans, v => v.haveScans.Visibility).DisposeWith(disposables);
                    this.OneWayBind(ViewModel, p => p.SdScanDtoUis, v => v.scans.ItemsSource).DisposeWith(disposables);
                }
            );
        }
        private void Scans_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Clicks from anything other than a ListView, or with no scan row selected, are
            // ignored.
            if(sender is not ListView listView)
            {
                return;
            }
            if(listView.SelectedItem is not SdScanDtoUi sdScanDtoUi)
            {
                return;
            }
            var window = new ShowScan(){ViewModel = {SdScanDtoUi = sdScanDtoUi}};
            window.ShowDialog();
        }
    }
}
