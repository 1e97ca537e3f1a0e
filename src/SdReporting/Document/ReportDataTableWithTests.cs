/*
 * Collects report rows of a status, an information text and an optional nested ReportDataTable of
 * tests. OrderByStatus turns them into a plain DataTable sorted by status descending, ordering
 * each nested table in turn. OrderByStatus consumes the collected rows, and Dispose frees whatever
 * is left.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Diag.Document
{
    using Database;
    using Seltabex.Database;

    public sealed class ReportDataTableWithTests : IDisposable
    {
        private bool _disposed;
        private string _name;
        private DataTable _dataTable;

        public ReportDataTableWithTests(string name)
        {
            _name = name;
            var cols = new List<DbColumn>
            {
                new DbColumn("Status", typeof(Status)),
                new DbColumn("Information", typeof(string)),
                new DbColumn("Tests", typeof(ReportDataTable))
            };
            // Column order matters: AddRow and OrderByStatus address the columns by index 0, 1 and
            // 2.
            _dataTable = cols.CreateDataTable(name);
        }

        public void AddRow(Status status, string information, ReportDataTable reportDataTable)
        {
            var row = _dataTable.NewRow();
            row[0] = status;
            row[1] = information;
            row[2] = reportDataTable;
            _dataTable.Rows.Add(row);
        }

        /// <summary>
        /// Call this once, after all AddRow calls, because it clears the collected rows. In the
        /// result the Tests column holds plain DataTables: each nested ReportDataTable is replaced
        /// by its own ordered output.
        /// </summary>
        public DataTable OrderByStatus(out Status status)
        {
            //Order by Status DESC
            _dataTable.DefaultView.Sort = "Status DESC";
            var dt = _dataTable.DefaultView.ToTable(_name + "_1");

            var cols = new List<DbColumn>
            {
                new DbColumn("Status", typeof(Status)),
                new DbColumn("Information", typeof(string)),
                new DbColumn("Tests", typeof(DataTable))
            };
            var orderedDt = cols.CreateDataTable(_name + "_2");
            
            foreach (DataRow row in dt.Rows)
            {
                var newRow = orderedDt.NewRow();
                // A row whose third cell is not a ReportDataTable keeps its stored status and
                // leaves Tests empty.
                var reportDataTable = row[2] as ReportDataTable;
                if (reportDataTable != null)
                {
                    Status testStatus;
                    newRow[2] = reportDataTable.OrderByStatus(out testStatus);
                    // The nested table's status replaces the row's stored one. For example, when
                    // the nested tests come out empty, the row shows ErrorNoData whatever status
                    // was stored.
                    newRow[0] = testStatus;
                }
                else
                {
                    newRow[0] = row[0];
                }
                newRow[1] = row[1];
                orderedDt.Rows.Add(newRow);
            }
            dt.Clear();
            dt.Dispose();
            _dataTable.Clear();
            _dataTable.Dispose();
            // An empty result gives ErrorNoData. Otherwise the status comes from the first row,
            // taken after the nested replacements.
            status = orderedDt.Rows.Count == 0 ? Status.ErrorNoData : (Status)orderedDt.Rows[0][0];
            return orderedDt;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                _dataTable?.Clear();
                _dataTable?.Dispose();
                _dataTable = null;
            }

            // Indicate that the instance has been disposed.
            _disposed = true;
        }
    }
}
