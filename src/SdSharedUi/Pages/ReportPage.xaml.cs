/*
 * Code-behind for the report page. On activation it binds the view model's grid view model to the
 * grid's DataContext, and it passes a double-clicked row to the view model.
 */
using System;
using ReactiveUI;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Data;

namespace Diag.Ui.Pages
{
    public partial class ReportPage : ReactiveUserControl<ReportPageVm> {
        

        public ReportPage()
        {
            InitializeComponent();

            this.WhenActivated(disposables => {
                this.Bind(ViewModel, vm => vm.SdDataGridVm, v => v.sdDataGrid.DataContext).DisposeWith(disposables);
            });
        }

        void OnDataRowDoubleClick(object sender, EventArgs e) {
            // The sender is the row itself, not the grid; a sender that is not a DataRow is
            // ignored.
            DataRow dataRow = sender as DataRow;
            if (dataRow == null) { return; }
            ViewModel.DataRowDoubleClick(dataRow);
        }
    }
}
