using System;
using Diag.Collect.Dbs;
using Diag.Collect.Ipc.Jdbc;

namespace Diag.Collect.Products.Win.Sep.Console
{
    /// <summary>
    /// The console's database connection for the Java jdbc helper, the console's counterpart of
    /// EnforceJdbcSettings. One shared instance; the connection is tried once per settings value.
    /// </summary>
    public class EpConsoleJdbcSettings
    {
        public static EpConsoleJdbcSettings Current { get; } = new EpConsoleJdbcSettings();

        private JdbcSettingsDotNet _jdbcSettingsDotNet;
        private bool? _isDbConnection;
        private readonly object _lock = new object();

        /// <summary>
        /// Setting a new value forgets the result of the last connection test.
        /// </summary>
        public JdbcSettingsDotNet JdbcSettingsDotNet
        {
            get => _jdbcSettingsDotNet;
            set
            {
                lock (_lock)
                {
                    _jdbcSettingsDotNet = value;
                    _isDbConnection = null;
                }
            }
        }

        /// <summary>
        /// False without settings; otherwise runs one trivial query through the helper and keeps
        /// the answer, so later collectors do not each wait on an unreachable database.
        /// </summary>
        public bool IsDbConnection()
        {
            lock (_lock)
            {
                if (_jdbcSettingsDotNet == null)
                    return false;

                if (_isDbConnection.HasValue)
                    return _isDbConnection.Value;

                try
                {
                    new DbJdbc(_jdbcSettingsDotNet).ExecuteRows("SELECT 1");
                    _isDbConnection = true;
                }
                catch (Exception ex)
                {
                    LogFile.Current.Write(ex);
                    _isDbConnection = false;
                }

                return _isDbConnection.Value;
            }
        }
    }
}
