/*
 * Hosts the UI of a column filter: on activation it wires the search box, the item list, the
 * select-all checkbox and the selected/not-selected checkboxes to FilteredColumnVm, and every
 * binding is disposed again when the view deactivates. Filtering itself runs in the view model;
 * the view only triggers it, from text changes here and from the checkbox commands.
 */
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using ReactiveUI;

namespace Diag.Ui.CustomControls
{
    /// <summary>
    /// Interaction logic for FilteredColumn.xaml
    /// </summary>
    public partial class FilteredColumn : ReactiveUserControl<FilteredColumnVm>
    {
        /* Necessary to use OnTextChanged because you cannot bind to TextChange, and // Text uses the last found record
         to do the filtering for the previous record. Hope to find a better solution. */
        private void FilterText_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // The null-conditional skips filtering when the text changes while no view model is
            // assigned.
            ViewModel?.FilterItems();
        }

        public FilteredColumn()
        {
            InitializeComponent();

            this.WhenActivated(disposables =>
            {
                this.OneWayBind(ViewModel,x=>x.IsSpinnerVisible,x=>x.spinner.Visibility)
                    .DisposeWith(disposables);
                // The grid uses the inverse of the spinner flag, so only one of the two is visible
                // while pick items load.
                this.OneWayBind(ViewModel,x=>x.IsSpinnerVisible,x=>x.itemGrid.Visibility,
                    value=> value?Visibility.Collapsed:Visibility.Visible)
                    .DisposeWith(disposables);
                this.Bind(ViewModel, vm => vm.FilterText, v => v.filterText.Text)
                    .DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.FilteredItems, v => v.listView.ItemsSource)
                    .DisposeWith(disposables);
                
                // Two-way, so the select-all command reads the new checkbox state from
                // IsAllChecked, and FilterItems can tick or untick the box when the visible items
                // change.
                this.Bind(ViewModel, vm => vm.IsAllChecked, v => v.selectAll.IsChecked)
                    .DisposeWith(disposables);
                this.OneWayBind(ViewModel, x => x.IsAllCheckedCmd,x=>x.selectAll.Command)
                    .DisposeWith(disposables);
                // Hidden in single-selection mode, since PickItem keeps at most one item selected
                // there and selecting all could not hold.
                this.OneWayBind(ViewModel,x=>x.IsSingleSelection,x=>x.selectAll.Visibility,
                    value=> value?Visibility.Collapsed:Visibility.Visible)
                    .DisposeWith(disposables);
                
                this.Bind(ViewModel, vm => vm.IsSelected, v => v.isSelected.IsChecked)
                    .DisposeWith(disposables);
                this.OneWayBind(ViewModel, x => x.IsSelectedCmd,x=>x.isSelected.Command)
                    .DisposeWith(disposables);
                
                this.Bind(ViewModel, vm => vm.IsNotSelected, v => v.isNotSelected.IsChecked)
                    .DisposeWith(disposables);
                // The not-selected checkbox reuses IsSelectedCmd, which only reruns FilterItems
                // with the new flag values.
                this.OneWayBind(ViewModel, x => x.IsSelectedCmd,x=>x.isNotSelected.Command)
                    .DisposeWith(disposables);
            });
        }
    }
}
