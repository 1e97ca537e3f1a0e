/*
 * Describes one streaming SQL statement: the cache type its rows become, the query, the views to
 * register first, and an optional view path. CreateView builds a data-grid view whose columns are
 * the properties matched from the query's columns.
 */
using Diag.Collect.Lib;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Portable.Xaml.Markup;

using System;
using System.Collections.Generic;
using System.Data;
using Diag.Script;
using Seltabex.Database;

namespace Diag.Collect.Dbs
{
    /// <summary>
    /// Lets XAML markup give the SQL as element content rather than as an attribute.
    /// </summary>
    [ContentProperty("Sql")]
    public class StreamSql
    {
        public Type DbType { get; set; }
        public string Sql { get; set; }
        public List<Diag.Script.View> Views { get; set; } = new List<Diag.Script.View>();
        public bool IsSensitiveData { get; set; }
        public string ViewPath { get; set; }

        public StreamSql() { }

        public StreamSql(Type dbType, string sql)
        {
            DbType = dbType;
            Sql = sql;
        }

        public StreamSql(Type realmObjectType, string sql, List<View> views) : this(realmObjectType, sql)
        {
            Views = views;
        }

        /// <summary>
        /// Matches each result column to a property of DbType and passes on the matched names;
        /// unmatched columns are left out.
        /// </summary>
        public SdViewCache CreateView(DataTable dt, string sdCmdId)
        {
            // From the list of columns in the SQL query, find the matching property infos
            var pi = DbType.GetProperties().ToList();
            var propertyNames = new List<string>();
            foreach (DataColumn dataColumn in dt.Columns)
            {
                var propertyInfo = dataColumn.FindPropertyInfo(pi);
                if (propertyInfo != null) propertyNames.Add(propertyInfo.Name);
            }

            return CreateView(propertyNames, sdCmdId);
        }

        public SdViewCache CreateView(List<string> propertyNames, string sdCmdId)
        {
            // No view path means no view; callers get null and must handle it.
            if (ViewPath.IsNullOrEmpty()) return null;

            var dbColumns = new List<DbColumn>();
            foreach (var propertyName in propertyNames)
            {
                // Each column header is derived from the property name, and every column is
                // visible.
                dbColumns.Add(new DbColumn(propertyName, propertyName.PascalCaseToWords(), true));
            }

            // The view queries DbType with the listed columns and is converted into a record tied
            // to the given command id.
            var results = new DbRealmQuery(DbType, dbColumns);
            var viewDbDataGrid = new ViewDbDataGrid(ViewPath, results);
            var sqlView = viewDbDataGrid.AsSdView(sdCmdId);

            return sqlView;
        }
    }
}
