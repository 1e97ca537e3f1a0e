/*
 * Lazily loads the SemSite rows from the console database over JDBC and caches them in Current.
 * After a successful query every call returns the cached table; a missing connection, missing
 * settings or an exception sets a flag so later calls return null.
 */
using System;
using System.Data;
using Diag.Collect.Dbs;

namespace Diag.Collect.Products.Win.Sep.Console.Database
{
	class SemSite
	{
		internal static SemSite Current { get; } = new SemSite();

		private static object _lock = new object();
		private static bool _isDataValid = false;
		private static bool _isDbQueried = false;
		DataTable _semSiteDt;

		internal DataTable GetSemSite()
		{
			if (_isDataValid)
				return _semSiteDt;

			if (_isDbQueried)
				return null;

			lock (_lock)
			{
				// Rechecked under the lock so a thread that waited reuses the table another thread
				// just loaded instead of querying again.
				if (_isDataValid)
					return _semSiteDt;

				try
				{
					if (!EpConsoleJdbcSettings.Current.IsDbConnection())
						return NoData();

					if (EpConsoleJdbcSettings.Current.JdbcSettingsDotNet == null)
						return NoData();
						
					var c = new DbJdbc(EpConsoleJdbcSettings.Current.JdbcSettingsDotNet);
					_semSiteDt = c.ExecuteRows(BasicMetadata.GetQueryForType(BasicMetadata.Type.SemSite));
					_isDataValid = true;
					return _semSiteDt;
				}
				catch (Exception ex)
				{
					LogFile.Current.Write(ex);
					_isDbQueried = true;
					return null;
				}
			}
		}
		/// <summary>
		/// Returns null for the "no data" case.
		/// </summary>
		private DataTable NoData()
		{
			_isDbQueried = true;
			return null;
		}
	}
}
