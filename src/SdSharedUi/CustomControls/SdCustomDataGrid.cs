/*
 * Extends the WPF DataGrid with a list of the distinct DataRowView rows behind the selected cells.
 * The list is rebuilt from SelectedCells on every SelectedCellsChanged event, so it always follows
 * cell selection as well as row selection. Rows keep the order in which they first appear among
 * the selected cells.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows.Controls;

namespace Diag.Ui.CustomControls
{
    public class SdCustomDataGrid : DataGrid
    {
        public List<DataRowView> SelectedDataRowViews { get; } = new List<DataRowView>();

        public SdCustomDataGrid() : base()
        {
            SelectedCellsChanged += SdCustomDataGrid_SelectedCellsChanged;
        }

        /// <summary>
        /// Several selected cells of one row give that row once; cells whose item is not a
        /// DataRowView are skipped.
        /// </summary>
        private void SdCustomDataGrid_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            SelectedDataRowViews.Clear();
            foreach (DataGridCellInfo cellInfo in SelectedCells)
            {
                DataRowView row = cellInfo.Item as DataRowView;
                if (row != null)
                {
                    if (!IsInSelectedDataRowViews(row))
                    {
                        SelectedDataRowViews.Add(row);
                    }
                }
            }
        }

        /// <summary>
        /// Linear scan of the list compared with ==, so a rebuild costs time proportional to cells
        /// times distinct rows.
        /// </summary>
        private bool IsInSelectedDataRowViews(DataRowView dataRowView1)
        {
            foreach (DataRowView dataRowView in SelectedDataRowViews)
            {
                if (dataRowView1 == dataRowView) return true;
            }
            return false;
        }
    }
}
