/*
 * Code-behind for the product archive tab. It creates its own ProductTabVm and, while the tab is
 * active, binds the archive list, including a two-way selected index, and the extract list to that
 * view model. Each extract button click is passed on to the view model with the ProductExtract
 * taken from the button's Tag.
 */
using System.Reactive.Disposables;
using ReactiveUI;
using System.Windows;
using System.Windows.Controls;
using Diag.Ui.Lib;
using Diag.Ui.Dialogs;

namespace Diag.Ui.Pages.Archive.ProductTab
{
    public partial class ProductTab
    {
        /// <summary>
        /// Reads and writes go straight to the view model; a value set while ViewModel is null is
        /// dropped.
        /// </summary>
        public ArchivePageVm ArchivePageVm { get => ViewModel?.ArchivePageVm; set { if(ViewModel == null) return; ViewModel.ArchivePageVm = value; } }

        public ProductTab()
        {
            InitializeComponent();

            ViewModel = new ProductTabVm();
            this.WhenActivated(disposables =>
            {
                this.OneWayBind(ViewModel, vm => vm.ProductArchives, v => v.archiveListView.ItemsSource).DisposeWith(disposables);
                this.Bind(ViewModel, vm => vm.ProductArchivesSelectedIndex, v => v.archiveListView.SelectedIndex).DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.ProductExtracts, v => v.extractListView.ItemsSource).DisposeWith(disposables);
            });
        }

        private void ExtractClick(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            // A click from something other than a Button is ignored, and a Tag that is not a
            // ProductExtract reaches the view model as null.
            if(button != null) ViewModel?.ExtractCmdClicked(button.Tag as ProductExtract);
        }
    }
}
