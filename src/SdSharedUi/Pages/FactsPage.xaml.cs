/*
 * Hosts the facts grid. While the view is active, it binds the view-model's grid view-model to the
 * grid's DataContext. A double-clicked row is passed to the view-model, which opens that fact.
 */
using System;
using System.Reactive.Disposables;
using ReactiveUI;
using Diag.Ui.CustomControls;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using System.Data;
using Diag.Ui.Dialogs;
using System.Windows;

namespace Diag.Ui.Pages
{
    public partial class FactsPage : ReactiveUserControl<FactsPageVm>
    {
        /// <summary>Constructor.</summary>
        public FactsPage()
        {
            InitializeComponent();
            this.WhenActivated(disposables =>
            {
                this.Bind(ViewModel, vm => vm.SdDataGridVm, v => v.sdDataGrid.DataContext)
                    .DisposeWith(disposables);
            });
        }
        /// <summary>Datagrid row is double clicked.</summary>
        private void OnDataRowDoubleClick(object sender, EventArgs e)
        {
            // Only a DataRow sender is handled; any other sender is ignored.
            if (!(sender is DataRow dataRow))
            {
                return;
            }
            ViewModel.DataRowDoubleClick(dataRow);
        }
    }
}
