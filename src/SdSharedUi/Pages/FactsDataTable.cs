/*
 * Builds the DataTable behind the facts grid. It reads every SdFact, optionally limited to one
 * product, orders the facts by numeric status and writes one row per fact. Each row fills a
 * five-column table, and the row code depends on that column order. Any error is logged and an
 * empty table is returned, so the grid shows nothing instead of failing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Diag.Ui.Lib;
using Diag.Script;
using Realms;
using Seltabex.Database;

namespace Diag.Ui.Pages
{
    /// <summary>Collect data for a facts data table.</summary>
    class FactsDataTable : ICreateDataTable
    {
        /// <summary>
        /// Name of the last column, which holds the fact's key so that a row can be looked up
        /// again.
        /// </summary>
        internal const string Id = "Id";
        private UserData _userData;
        private ViewFacts _viewFacts;

        /// <summary>The path to the view.</summary>
        public string ViewPath { get; }
        /// <summary>Needed to implement ICreateDataTable interface.</summary>
        public bool HasEncryptedColumns { get; }

        /// <summary>Constructor.</summary>
        public FactsDataTable(UserData userData, ViewFacts viewFacts)
        {
            _userData = userData;
            _viewFacts = viewFacts;
        }
        /// <summary>Create a DataTable.</summary>
        public DataTable CreateDataTable(string name)
        {
            try
            {
                // The table's name comes from CreateDt, which names it Facts, rather than from the
                // argument.
                return CreateReportDataTable();
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
                return new DataTable();
            }
        }
        /// <summary>Create a facts DataTable.</summary>
        private DataTable CreateReportDataTable()
        {
            // The reader stays open until every row is written, because the fact query is consumed
            // inside this block.
            using (var dbReader = _userData.DbFile.GetDbReader())
            {
                // Ordered by StatusInt, so facts with the same status appear together, in
                // ascending status order.
                var factStatusStats = GetSdFacts(dbReader).OrderBy(p => p.StatusInt);
                var dataTable = CreateDt();
                foreach (var status in factStatusStats)
                {
                    var dr = dataTable.NewRow();
                    // Indexes 0 to 4 follow the column order built in CreateDt; the Id written at
                    // index 4 is what the double-click handler reads back.
                    dr[0] = status.StatusAsText;
                    // The product title is looked up from the file's product names using each
                    // fact's short name.
                    dr[1] = ((IDatabaseSystem) _userData.DbFile).DbData.ProductName.GetProductTitle(status.ProductShortName);
                    dr[2] = status.Fact;
                    dr[3] = status.StatusInt;
                    dr[4] = status.Id;
                    dataTable.Rows.Add(dr);
                }
                return dataTable;
            }
        }
        /// <summary>Get SdFact rows.</summary>
        private IQueryable<SdFact> GetSdFacts(IDbReader dbReader)
        {
            // A null view or a None product means every fact is shown with no filter.
            if (_viewFacts != null && _viewFacts.ProductShortName != ProductName.ProductShortName.None)
            {
                // Matches facts whose stored ProductShortNameStr text equals the name of the
                // selected enum member.
                return dbReader.All<SdFact>().Filter("ProductShortNameStr == $0", _viewFacts.ProductShortName.ToString());
            }
            return dbReader.All<SdFact>();
        }
        /// <summary>Create a DataTable for an SdFact display.</summary>
        private DataTable CreateDt()
        {
            var dbColumns = new List<DbColumn>
            {
                new DbColumn("Status")
                {
                    DbType = typeof(string)
                },
                new DbColumn("Product")
                {
                    DbType = typeof(string)
                },
                new DbColumn("Title")
                {
                    DbType = typeof(string)
                },
                new DbColumn(nameof(SdFact.StatusInt), nameof(SdFact.StatusInt), false)
                {
                    DbType = typeof(int)
                },
                new DbColumn(Id, Id, false)
                {
                    DbType = typeof(string)
                }
            };
            // Creates the table named Facts with these columns, in the order listed.
            return dbColumns.CreateDataTable("Facts");
        }
    }
}
