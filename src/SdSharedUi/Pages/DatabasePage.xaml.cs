/*
 * Binds the database page's controls to its view model each time the page is activated. The
 * table-list column width and the selected table item are two-way bindings, the table list's items
 * come one way from TableItems, and the data grid's DataContext is bound to SdDataGridVm. Every
 * binding and subscription is disposed when the page deactivates.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Controls.Primitives;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Diag.Ui.Pages
{
    public partial class DatabasePage : ReactiveUserControl<DatabasePageVm>
    {
        public DatabasePage()
        {
            InitializeComponent();

            this.WhenActivated(disposables =>
            {
                this.Bind(ViewModel,
                        vm => vm.TableListViewWidth,
                        v => v.tableListViewColWidth.Width)
                    .DisposeWith(disposables);

                this.OneWayBind(ViewModel,
                        vm => vm.TableItems,
                        v => v.tableListView.ItemsSource)
                    .DisposeWith(disposables);

                // Besides binding the selection, this subscribes to the list's SelectionChanged
                // event so that the view model is told each time the selected table changes.
                this.Bind(ViewModel,
                        x => x.ObjectSchemaItemSelected,
                        x => x.tableListView.SelectedItem,
                        tableListView.Events().SelectionChanged.Subscribe(p =>
                        {
                            // The null-conditional skips the call when no view model is set at the
                            // time of the event.
                            ViewModel?.OnTableItemSelectedChanged();
                        }).DisposeWith(disposables))
                    .DisposeWith(disposables);

                this.Bind(ViewModel,
                        vm => vm.SdDataGridVm,
                        v => v.sdDataGridDb.DataContext)
                    .DisposeWith(disposables);

            });
        }
    }
}
