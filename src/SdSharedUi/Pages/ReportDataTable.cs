/*
 * Supplies a report data table to the database layer, keeping the user data and report views it
 * was built with.
 */
using System;
using System.Data;

namespace Diag.Ui.Pages
{
    internal class ReportDataTable : Diag.Database.ICreateDataTable
    {
        internal const string Id = "Id";

        private UserData _userData;
        private Diag.Script.ViewReports _viewReports;

        public ReportDataTable(UserData userData, Diag.Script.ViewReports viewReports)
        {
            _userData = userData;
            _viewReports = viewReports;
        }

        public string ViewPath { get; }
        public bool HasEncryptedColumns { get; }

        /// <summary>
        /// Any exception is logged and replaced with an empty table, so callers receive a table
        /// rather than an error.
        /// </summary>
        public DataTable CreateDataTable(string name)
        {
            try
            {
                return CreateReportDataTable();
            }
            catch (Exception err)
            {
                LogFile.Current.Write(err);
                return new DataTable();
            }
        }

        private DataTable CreateReportDataTable()
        {
            return null;
        }
    }
}
