/*
 * Code-behind for the archive tree tab. It creates its own TreeTabVm and, while active, binds the
 * tree items, the two-way selected item, the extract button's enabled state and its command to
 * that view model.
 */
using System.Reactive.Disposables;
using ReactiveUI;

namespace Diag.Ui.Pages.Archive.TreeTab
{
    public partial class TreeTab 
    {
        /// <summary>
        /// Reads and writes go straight to the view model; a value set while ViewModel is null is
        /// dropped.
        /// </summary>
        public ArchivePageVm ArchivePageVm { get => ViewModel?.ArchivePageVm; set { if(ViewModel == null) return; ViewModel.ArchivePageVm = value; } }

        public TreeTab()
        {
            InitializeComponent();
            ViewModel = new TreeTabVm();

            this.WhenActivated(disposables =>
            {
                this.OneWayBind(ViewModel, vm => vm.ViewTreeItems, v => v.treeView.ItemsSource).DisposeWith(disposables);
                this.Bind(ViewModel, vm => vm.SelectedViewTreeItem, v => v.treeView.SelectedItem).DisposeWith(disposables);
                this.Bind(ViewModel, vm => vm.IsExtractButtonEnabled, v => v.extractButton.IsEnabled).DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.ExtractCmd, v => v.extractButton.Command).DisposeWith(disposables);
            });
        }
    }
}
