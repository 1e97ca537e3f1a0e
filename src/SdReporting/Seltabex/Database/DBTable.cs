using Diag.Lib;
using Diag.Database;
using System;
using System.Collections.Generic;
using System.Data;

namespace Seltabex.Database
{
	/*	DB mini model	*/
	public class DbRow
	{
		#region --- Properties ---
		/// <summary>
		/// Cells in column order, matching DbTable.DbColumns by index.
		/// </summary>
		public object[] Row { get; set; }
		#endregion

		#region --- Ctors ---
		public DbRow()
		{ }

		public DbRow(params object[] row)
		{
			Row = row;
		}
		#endregion
	}

	/// <summary>
	/// Plain, serializable copy of a DataTable: column names and types plus raw row values.
	/// </summary>
	public class DbTable
	{
		#region --- Properties ---
		/// <summary> The list of <see cref="DbColumn"/> </summary>
		/// <remarks> Assigned to <see cref="SdTable.Columns"/> </remarks>
		public List<DbColumn> DbColumns { get; set; } = new List<DbColumn>();
		/// <summary> The list of <see cref="DbRow.Row"/></summary>
		/// <remarks> Assigned to <see cref="SdRow.Row"/> </remarks>
		public List<DbRow> DbRows { get; set; } = new List<DbRow>();
		#endregion

		#region --- Ctors --- 
		public DbTable()
		{ }

		public DbTable(List<DbColumn> dbColumns)
		{
			DbColumns = dbColumns;
		}
		#endregion

		#region --- Methods ---
		/// <summary>
		/// Convert the <paramref name="jsonStr"></paramref> to a <see cref="DbTable"/>
		/// </summary>
		/// <param name="jsonStr">The <see cref="DbTable"/> <c>Json</c> <see cref="string" />.</param>
		public static DbTable DeserializeJsonStr(string jsonStr, Version version)
		{
			return jsonStr.FromJsonString<DbTable>(version);
		}
		/// <summary>
		/// Create a <see cref="DbTable"/>
		/// </summary>
		/// <param name="dt">The <see cref="DataTable" /> to create the <see cref="DbTable"/> from.</param>
		/// <returns>A <see cref="DbTable"/></returns>
		public static DbTable Create(DataTable dt)
		{
			var dbTable = new DbTable();
			// Only name and type are copied; headers, widths and extended properties are lost.
			foreach (DataColumn dc in dt.Columns)
				dbTable.DbColumns.Add(new DbColumn(dc.ColumnName, dc.DataType));

			foreach (DataRow dr in dt.Rows)
				dbTable.DbRows.Add(new DbRow(dr.ItemArray));

			return dbTable;
		}
		#endregion
	}
}
