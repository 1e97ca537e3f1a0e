/*
 * Hosts a list of fact checks that can be shown either as a tree or as a database-backed data
 * grid, switched by the view model's IsTreeView flag. The constructor creates its own FactVm and
 * registers, in the Splat locator, which view renders each fact-check item type. It then binds
 * visibility, data and the close, expand and copy commands while the control is active.
 * FactCheckTable is the view resolved for table-style fact checks and shows a status, a fact text
 * and a grid built from the item's DataTable.
 */
using System;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using ReactiveUI;
using ReactiveUI.Wpf;
using Splat;

namespace Diag.Ui.CustomControls
{
    public partial class Fact
    {
        public Fact()
        {
            InitializeComponent();
            // The view model must exist before the tree's ItemsSource is read from it further
            // down.
            ViewModel = new FactVm();

            // These registrations let ReactiveUI resolve a view per item type: SdFactCheckUi items
            // get a FactCheck and SdFactCheckWithTableUi items get a FactCheckTable.
            Locator.CurrentMutable.Register(() => new  FactCheck(), typeof(IViewFor<SdFactCheckUi>));
            Locator.CurrentMutable.Register(() => new FactCheckTable(), typeof(IViewFor<SdFactCheckWithTableUi>));

            // Assigned once rather than bound, so the tree keeps this collection instance even if
            // the property is later replaced.
            sdFactCheckTreeView.ItemsSource = ViewModel!.SdFactChecks;
            
            this.WhenActivated(disposables =>
            {
                this.OneWayBind(ViewModel, vm => vm.Items,                v => v.sdFactItemsControl.ItemsSource).DisposeWith(disposables);
                // With None, true gives Visible and false gives Collapsed; the Inverse binding on
                // the grid makes exactly one of tree or grid visible, and the buttons follow the
                // tree.
                this.OneWayBind(ViewModel, vm => vm.IsTreeView,           v => v.sdFactCheckTreeView.Visibility, BooleanToVisibilityHint.None).DisposeWith(disposables); 
                this.OneWayBind(ViewModel, vm => vm.SdDataGridVm,         v => v.sdFactCheckDataGridDb.ViewModel).DisposeWith(disposables); 
                this.OneWayBind(ViewModel, vm => vm.IsTreeView,           v => v.sdFactCheckDataGridDb.Visibility, BooleanToVisibilityHint.Inverse).DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.IsTreeView,           v => v.buttonsStackPanel.Visibility, BooleanToVisibilityHint.None).DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.CloseAllCmd,          v => v.closeAllButton.Command).DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.ExpandAllCmd,         v => v.expandAllButton.Command).DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.CopyToClipboardCmd,   v => v.copyToClipboard.Command).DisposeWith(disposables);
            });
        }
    }

    public partial class FactCheckTable : UserControl, IViewFor<SdFactCheckWithTableUi>
    {
        public FactCheckTable()
        {
            InitializeComponent();

            this.WhenActivated((Action<IDisposable> disposables) =>
            {
                this.OneWayBind(ViewModel, vm => vm.Status,               v => v.statusTextBlock.Text);
                this.OneWayBind(ViewModel, vm => vm.Fact,                 v => v.factTextBlock.Text);
                // The grid binds to the table's DefaultView, a DataView over its rows.
                this.OneWayBind(ViewModel, vm => vm.DataTable.DefaultView,v => v.dataGrid.ItemsSource);
            });
        }

        object? IViewFor.ViewModel
        {
            get => ViewModel;
            // The cast uses as, so any object that is not an SdFactCheckWithTableUi sets ViewModel
            // to null rather than throwing.
            set => ViewModel = value as SdFactCheckWithTableUi;
        }

        public SdFactCheckWithTableUi? ViewModel { get; set; }
    }
}
