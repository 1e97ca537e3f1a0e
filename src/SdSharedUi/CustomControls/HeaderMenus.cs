/*
 * Adds column-visibility and filter actions to a data grid's header menus, working on the
 * SdDataGridVm it is given. The grid's DataTable holds the model columns (DbColumn), and the WPF
 * DataGridColumns are the on-screen columns; each visibility change updates the model columns
 * first, then the matching screen columns. A model column and a screen column match when
 * DbColumn.PropertyName equals DataGridColumn.SortMemberPath. After each change,
 * IsAllColumnsEnabled is recomputed so "Show All Columns" is enabled only when some column is not
 * in its default state. ShowEditFilter opens a filter dialog and hands the resulting query to the
 * view model to run.
 */
using Seltabex.Ui.CustomControls;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Diag.Database;
using Diag.QueryLang;
using Diag.Ui.Dialogs;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Diag.Ui.CustomControls
{
    public class HeaderMenus : ReactiveObject
    {
        /// <summary>
        /// Shared grid view model; every command reads and changes its DataTable columns and
        /// DataGridColumns.
        /// </summary>
        private SdDataGridVm _sdDataGridVm;

        [Reactive]
        public string ShowColumnsStr { get; set; }
        public ReactiveCommand<Unit, Unit> ShowColumnsCmd { get; set; }

        [Reactive]
        public string ShowAllColumnsStr { get; set; }
        /// <summary>
        /// Enable flag for the "Show All Columns" item; it is true when any DbColumn reports
        /// IsDefaultState as false.
        /// </summary>
        [Reactive]
        public bool IsAllColumnsEnabled { get; set; }
        public ReactiveCommand<Unit, Unit> ShowAllColumnsCmd { get; set; }
        [Reactive]
        public string HideColumnStr { get; set; }
        public ReactiveCommand<Unit, Unit> HideColumnCmd { get; set; }

        /// <summary>
        /// Column name for the header context menu that was opened; HideColumnCommand hides the
        /// column with this property name.
        /// </summary>
        internal string ContextMenuColumnName { get; set; }

        public HeaderMenus(SdDataGridVm sdDataGridVm)
        {
            ShowColumnsStr = "Show Columns";
            ShowAllColumnsStr = "Show All Columns";
            HideColumnStr = "Hide Column";
            _sdDataGridVm = sdDataGridVm;
            // Sets the enable flag once at construction, so it is correct before any command has
            // run.
            UpdateIsAllColumnsEnabled();

            ShowColumnsCmd = ReactiveCommand.Create<Unit>((p) => ShowColumnCommand(p));
            ShowAllColumnsCmd = ReactiveCommand.Create<Unit>((p) => ShowAllColumnsCommand(p));
            HideColumnCmd = ReactiveCommand.Create<Unit>((p) => HideColumnCommand(p));
        }

        /// <summary>
        /// Copies the IsVisible value of each dialog item to the DbColumn with the same
        /// PropertyName.
        /// </summary>
        private void UpdateColumns(List<ViewDataGridColumnUi> viewDataGridColumnUis)
        {
            foreach (ViewDataGridColumnUi v in viewDataGridColumnUis)
            {
                DbColumn dbColumn = _sdDataGridVm.DataTable.GetDbColumns().Find((p) => p.PropertyName == v.PropertyName);
                dbColumn.IsVisible = v.IsVisible;
            }
        }

        /// <summary>
        /// Applies the dialog's visibility choices to the screen columns, collapsing hidden ones;
        /// items with no matching SortMemberPath are skipped.
        /// </summary>
        private void UpdateDataGridColumns(List<ViewDataGridColumnUi> viewDataGridColumnUis)
        {
            foreach (ViewDataGridColumnUi v in viewDataGridColumnUis)
            {
                DataGridColumn column = _sdDataGridVm.DataGridColumns.FirstOrDefault((p) => p.SortMemberPath == v.PropertyName);
                if (column != null)
                {
                    column.Visibility = v.IsVisible ? Visibility.Visible : Visibility.Collapsed;
                }
            }
        }

        private void UpdateIsAllColumnsEnabled()
        {
            IsAllColumnsEnabled = _sdDataGridVm.DataTable.GetDbColumns().Any((p) => !p.IsDefaultState);
        }

        /// <summary>
        /// Opens the Show Columns dialog on the current model columns. If the dialog is cancelled
        /// or closed without OK, nothing changes; otherwise the model, the screen columns and the
        /// enable flag are updated from the dialog's items, in that order.
        /// </summary>
        private void ShowColumnCommand(Unit p)
        {
            ShowColumns showColumns = new ShowColumns(_sdDataGridVm.DataTable.GetDbColumns());
            if (showColumns.ShowDialog() != true) return;
            List<ViewDataGridColumnUi> viewDataGridColumnUis = showColumns.ViewModel?.Items.ToList();
            UpdateColumns(viewDataGridColumnUis);
            UpdateDataGridColumns(viewDataGridColumnUis);
            UpdateIsAllColumnsEnabled();
        }

        /// <summary>
        /// Makes every model column visible and shows its screen column if one matches, then
        /// recomputes the enable flag.
        /// </summary>
        private void ShowAllColumnsCommand(Unit p)
        {
            foreach (DbColumn dbColumn in _sdDataGridVm.DataTable.GetDbColumns())
            {
                dbColumn.IsVisible = true;
                DataGridColumn column = _sdDataGridVm.DataGridColumns.FirstOrDefault((c) => c.SortMemberPath == dbColumn.PropertyName);
                if (column != null)
                {
                    column.Visibility = Visibility.Visible;
                }
            }
            UpdateIsAllColumnsEnabled();
        }

        /// <summary>
        /// Hides the column named by ContextMenuColumnName. If no model column matches, it returns
        /// before changing anything. The enable flag is recomputed right after the model change, so
        /// it is updated even when no screen column matches.
        /// </summary>
        private void HideColumnCommand(Unit p)
        {
            DbColumn dbColumn = _sdDataGridVm.DataTable.GetDbColumns().Find((c) => c.PropertyName == ContextMenuColumnName);
            if (dbColumn == null) return;
            dbColumn.IsVisible = false;
            UpdateIsAllColumnsEnabled();
            DataGridColumn column = _sdDataGridVm.DataGridColumns.FirstOrDefault((c) => c.SortMemberPath == ContextMenuColumnName);
            if (column == null) return;
            column.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Opens the filter editor for a column, telling it whether no query is active yet (Queries
        /// is empty).
        /// </summary>
        internal void ShowEditFilter(string columnName)
        {
            bool emptyQuery = _sdDataGridVm.Queries.Count == 0;
            EditAFilter editAFilterWindow = new EditAFilter(_sdDataGridVm.DataTable, emptyQuery, columnName);
            var result = editAFilterWindow.ShowDialog();
            // ShowDialog returns a nullable bool, so both null and false count as cancelled.
            if (result == null || result == false) return;
            var r = editAFilterWindow.ViewModel?.QueryAfterOk;
            if (r == null) return;
            // Turns the spinner on before the query starts.
            _sdDataGridVm.IsSpinnerVisible = true;
            _sdDataGridVm.RunQuery(r);
        }
    }
}
