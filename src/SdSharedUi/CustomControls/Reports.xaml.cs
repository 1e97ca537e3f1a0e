/*
 * Code-behind for the reports view. It takes its ViewModel from a ReportsTabVm DataContext and,
 * while active, binds SdDataGridVm to the grid's DataContext. It forwards double-clicked rows to
 * the view model.
 */
using ReactiveUI;
using System;
using System.Data;
using System.Reactive.Disposables;
using System.Windows;
using Diag.Ui.Pages;

namespace Diag.Ui.CustomControls
{
    /// <summary>
    /// Interaction logic for Reports.xaml
    /// </summary>
    public partial class Reports : ReactiveUserControl<ReportsVm>
    {
        #region Constructor

        public Reports()
        {
            InitializeComponent();

            // Set DataContext
            //
            DataContextChanged += ViewDataContextChanged;

            this.WhenActivated(disposables =>
            {
                // Bind Data Grid Table
                //
                this
                    .Bind(ViewModel, vm => vm.SdDataGridVm, v => v.sdDataGrid.DataContext)
                    .DisposeWith(disposables);
            });
        }
        private void ViewDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (DataContext == null)
            {
                // A null DataContext unsubscribes this handler, so later DataContext changes no
                // longer set ViewModel.
                DataContextChanged -= ViewDataContextChanged;
                return;
            }

            // Any other DataContext type leaves ViewModel unchanged.
            if (DataContext is ReportsTabVm tabVm)
            {
                ViewModel = tabVm.ReportsVm;
            }
        }

        #endregion

        #region Private Methods

        private void OnDataRowDoubleClick(System.Object sender, EventArgs e)
        {
            // The sender is expected to be the DataRow itself. Any other sender is ignored.
            var dataRow = sender as DataRow;
            if (dataRow == null) return;
            ViewModel.DataRowDoubleClick(dataRow);
        }

        #endregion
    }
}
