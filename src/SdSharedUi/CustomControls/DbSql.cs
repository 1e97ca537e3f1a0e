/*
 * Reads the table and column layout of a SQLite database file and runs queries against it,
 * returning the results as DataTables. DbSql holds the file path and opens a fresh connection for
 * each call. It caches its table list after the first read. DbSqlSelect and DbSqlSelectAll each
 * open their own connection through DbSql.Open on every CreateDataTable call and close it once the
 * rows are loaded. DbSqlTable and DbSqlColumn are the plain result shape of GetTables.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Linq;
using System.Windows;
using ICSharpCode.AvalonEdit.Utils;
using Diag.Database;
using Diag.Ui.Lib;

namespace Diag.Ui.CustomControls
{
    /// <summary>
    ///     Open a SQLite database and read its tables
    /// </summary>
    public class DbSql
    {
        private string _provider;

        public DbSql(string dbFile)
        {
            DbFile = dbFile;
        }

        /// <summary>
        /// Null until Tables is first read; once filled it is never refreshed, so later schema
        /// changes are not seen.
        /// </summary>
        private List<DbSqlTable> _tables;

        public string DbFile { get; }

        public List<DbSqlTable> Tables
        {
            get
            {
                // If Open or GetTables throws, the exception leaves the getter and _tables stays
                // null, so the next read tries again.
                if (_tables != null) return _tables;
                using (var conn = Open())
                {
                    _tables = GetTables(conn);
                }

                return _tables;
            }
        }

        /// <summary>
        /// Logs and returns null if the SQLite factory throws, rather than passing the exception
        /// on.
        /// </summary>
        public DbConnection CreateConnection()
        {
            try
            {
                return SQLiteFactory.Instance.CreateConnection();
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
                return null;
            }
        }

        /// <summary>
        /// The caller owns the returned open connection and must dispose it, as Tables and both
        /// select classes do with using.
        /// </summary>
        public DbConnection Open()
        {
            var conn = CreateConnection();

            conn.ConnectionString = "Data Source=" + DbFile;
            conn.Open();
            return conn;
        }

        /// <summary>
        /// Builds the list in two passes. First, every schema row whose type is "table" becomes an
        /// entry keyed by name, which leaves views out. Then each column row is added to its table,
        /// and columns belonging to anything not keyed are dropped. Schema fields are read by
        /// position, not by name.
        /// </summary>
        public List<DbSqlTable> GetTables(DbConnection dbConn)
        {
            var schemaTable = dbConn.GetSchema("Tables");
            var schemaColumns = dbConn.GetSchema("Columns");
            var aggregate = new Dictionary<string, DbSqlTable>();
            foreach (DataRow row in schemaTable.Rows)
            {
                if (row[3].ToString() != "table")
                {
                    continue;
                }

                var name = row[2].ToString();
                // Dictionary.Add throws if two rows share a name, so table names must be unique.
                aggregate.Add(name, new DbSqlTable(name));
            }

            foreach (DataRow row in schemaColumns.Rows)
            {
                if (!aggregate.TryGetValue(row[2].ToString(), out var dbSqlTable))
                {
                    continue;
                }

                dbSqlTable.Columns.Add(new DbSqlColumn(row[3].ToString(), row[11].ToString()));
            }

            var tables = new List<DbSqlTable>();
            // Sorts by name so the result order does not depend on the order of the schema rows.
            foreach (var dbSqlTable in aggregate.OrderBy(p => p.Key))
            {
                tables.Add(dbSqlTable.Value);
            }

            return tables;
        }
    }

    public class DbSqlColumn
    {
        public DbSqlColumn(string name, string dbType)
        {
            Name = name;
            DbType = dbType;
        }

        public string Name { get; set; }
        public string DbType { get; set; }
    }

    /// <summary>
    ///     Returns a DataTable from executing a query
    /// </summary>
    public class DbSqlSelect : ICreateDataTable
    {
        private DbSql _dbSql;
        private string _sqlSelect;

        public DbSqlSelect(DbSql dbSql, string sqlSelect)
        {
            _dbSql = dbSql;
            _sqlSelect = sqlSelect;
        }

        public string ViewPath => nameof(DbSqlSelect) + '.' + nameof(ViewPath);
        public bool HasEncryptedColumns => false;

        /// <summary>
        /// Runs the stored SQL text exactly as given. On any failure it logs, shows the message in
        /// a dialog and returns null, so callers must handle a null table.
        /// </summary>
        public DataTable CreateDataTable(string name)
        {
            try
            {
                using (var conn = _dbSql.Open())
                {
                    var cmd = conn.CreateCommand();
                    cmd.CommandText = _sqlSelect;
                    cmd.CommandType = CommandType.Text;
                    using (var reader = cmd.ExecuteReader())
                    {
                        var table = new DataTable(name);
                        // Load reads every row before the reader and connection are disposed, so
                        // the returned table stands on its own.
                        table.Load(reader);
                        return table;
                    }
                }
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
                MessageBox.Show("Exception: " + ex.Message);
                return null;
            }
        }
    }

    /// <summary>
    ///     Returns a DataTable from executing a query
    /// </summary>
    public class DbSqlSelectAll : ICreateDataTable
    {
        private DbSql _dbSql;
        private string _tableName;

        public DbSqlSelectAll(DbSql dbSql, string tableName)
        {
            _dbSql = dbSql;
            _tableName = tableName;
        }

        public string ViewPath => nameof(DbSqlSelectAll) + '.' + nameof(ViewPath);
        public bool HasEncryptedColumns => false;

        /// <summary>
        /// Unlike DbSqlSelect, a failure here is only logged before null is returned; no dialog is
        /// shown.
        /// </summary>
        public DataTable CreateDataTable(string name)
        {
            try
            {
                using (var conn = _dbSql.Open())
                {
                    var cmd = conn.CreateCommand();
                    // Quotes the table name as an identifier by doubling any double quote, so a
                    // table named a"b becomes SELECT * from "a""b".
                    cmd.CommandText = "SELECT * from \"" + _tableName.Replace("\"", "\"\"") + "\"";
                    cmd.CommandType = CommandType.Text;
                    using (var reader = cmd.ExecuteReader())
                    {
                        var table = new DataTable(name);
                        table.Load(reader);
                        return table;
                    }
                }
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
                return null;
            }
        }
    }


    public class DbSqlTable
    {
        public DbSqlTable(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
        /// <summary>
        /// Starts empty; GetTables appends columns in the order the Columns schema returns them.
        /// </summary>
        public List<DbSqlColumn> Columns { get; set; } = new List<DbSqlColumn>();
    }
}
