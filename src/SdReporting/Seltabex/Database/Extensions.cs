using Diag.Database;
using System.Data;

namespace Seltabex.Database
{
	public static class Extensions
	{
		/// <summary>
		/// Create a <see cref="DataTable" />
		/// </summary>
		/// <param name="dbColumns">The list of <see cref="DbColumn" /> used to create a <see cref="DataTable" />.</param>
		/// <param name="name">The name of the <see cref="DataTable" />.</param>
		/// <returns>A <see cref="DataTable" />.</returns>
		public static DataTable CreateDataTable(this System.Collections.Generic.List<DbColumn> dbColumns, string name)
		{
			var dt = new DataTable(name);

			foreach (var dbColumn in dbColumns)
			{
				var dc = dt.Columns.Add(dbColumn.PropertyName, dbColumn.DbType);
				if (dbColumn.IsEmptyHeader)
					DataColumnExtendedParameter.SetHeader(dc, string.Empty);
				else if (!dbColumn.Header.IsNullOrEmpty())
				{
					dc.Caption = dbColumn.Header;
					DataColumnExtendedParameter.SetHeader(dc, dbColumn.Header);
				}
				else
					DataColumnExtendedParameter.SetHeader(dc, dc.Caption);

				if (!dbColumn.Width.IsNullOrEmpty())
					DataColumnExtendedParameter.SetWidth(dc, dbColumn.Width);

				DataColumnExtendedParameter.SetDbColumn(dc, dbColumn);
			}
			return dt;
		}
	}
}
