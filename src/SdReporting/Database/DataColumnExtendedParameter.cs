/*
 * Stores report metadata on ADO.NET DataColumn objects in their ExtendedProperties table under
 * fixed string keys: a header, a DbColumn descriptor, a data template object and a width. Each
 * value has a Set method and a Get method; the header and width also have a Has method that tests
 * for the key. Set methods use Add, so setting the same key twice on one column throws instead of
 * overwriting. Table-level helpers list a table's columns or the DbColumn descriptors attached to
 * them.
 */
using System.Collections.Generic;
using System.Data;

namespace Diag.Database;

public static class DataColumnExtendedParameter
{
  private const string Header = "Header";
  private const string DbColumn = "DbColumn";
  private const string DataTemplate = "DataTemplate";
  /// <summary>
  /// Unlike the other keys, this one is public, so code outside this class can read or write the
  /// width entry under the same key.
  /// </summary>
  public const string WidthProperty = "Width";

  public static void SetHeader(this DataColumn dataColumn, string header)
  {
    dataColumn.ExtendedProperties.Add(Header, header);
  }

  public static string GetHeader(this DataColumn dataColumn)
  {
    // The header is stored as an object and returned through ToString, so a missing key gives null
    // while a present one always comes back as text.
    return dataColumn.ExtendedProperties.ContainsKey(Header)
      ? dataColumn.ExtendedProperties[Header].ToString()
      : null;
  }

  public static bool HasHeader(this DataColumn dataColumn)
  {
    return dataColumn.ExtendedProperties.ContainsKey(Header);
  }

  public static DataColumn SetDbColumn(this DataColumn dataColumn, DbColumn dbColumn)
  {
    dataColumn.ExtendedProperties.Add(DataColumnExtendedParameter.DbColumn, dbColumn);
    return dataColumn;
  }

  public static DbColumn GetDbColumn(this DataColumn dataColumn)
  {
    // The "as" cast also yields null when the stored value is not a DbColumn, which looks the same
    // to callers as a missing key.
    return dataColumn.ExtendedProperties.ContainsKey(DataColumnExtendedParameter.DbColumn)
      ? dataColumn.ExtendedProperties[DataColumnExtendedParameter.DbColumn] as DbColumn
      : null;
  }

  public static List<DbColumn> GetDbColumns(this DataTable dataTable)
  {
    var columns = new List<DbColumn>();
    // A null table gives an empty list rather than throwing.
    if (dataTable == null)
    {
      return columns;
    }
    
    foreach (DataColumn dc in dataTable.Columns)
    {
      var dbCol = GetDbColumn(dc);
      if (dbCol != null)
      {
        // Columns without a DbColumn are skipped. For the others, FilterType on the stored
        // descriptor is overwritten with the column's DataType on every call, so the descriptor
        // carries the table's real column type.
        dbCol.FilterType = dc.DataType;
        columns.Add(dbCol);
      }
    }

    return columns;
  }

  public static List<DataColumn> GetDataColumns(this DataTable dataTable)
  {
    var columns = new List<DataColumn>();
    if (dataTable == null)
    {
      return columns;
    }
    
    foreach (DataColumn dc in dataTable.Columns)
    {
      columns.Add(dc);
    }

    return columns;
  }

  public static DataColumn SetDataTemplate(this DataColumn dataColumn, object dataTemplate)
  {
    dataColumn.ExtendedProperties.Add(DataTemplate, dataTemplate);
    return dataColumn;
  }

  public static object GetDataTemplate(this DataColumn dataColumn)
  {
    return dataColumn.ExtendedProperties.ContainsKey(DataTemplate)
      ? dataColumn.ExtendedProperties[DataTemplate]
      : null;
  }

  /// <summary>
  /// Returns true at the first column with a non-empty Caption. A table with no columns gives
  /// false.
  /// </summary>
  public static bool HasColumnCaptions(this DataTable dt)
  {
    foreach (DataColumn dc in dt.Columns)
    {
      if (dc.Caption.IsNullOrEmpty() == false)
      {
        return true;
      }
    }

    return false;
  }

  /// <summary>
  /// Sets the width for the DataColumn using the key "Width"
  /// </summary>
  /// <param name="dataColumn"></param>
  /// <param name="width"></param>
  public static void SetWidth(this DataColumn dataColumn, string width)
  {
    dataColumn.ExtendedProperties.Add(WidthProperty, width);
  }

  /// <summary>
  /// Gets the width for the the DataColumn using the key "Width"
  /// </summary>
  /// <param name="dataColumn"></param>
  /// <returns></returns>
  public static string GetWidth(this DataColumn dataColumn)
  {
    return dataColumn.ExtendedProperties.ContainsKey(WidthProperty)
      ? dataColumn.ExtendedProperties[WidthProperty].ToString()
      : null;
  }

  /// <summary>
  /// Determines whether the DataColumn has a Width ExtendedProperty
  /// </summary>
  /// <param name="dataColumn"></param>
  /// <returns></returns>
  public static bool HasWidth(this DataColumn dataColumn)
  {
    return dataColumn.ExtendedProperties.ContainsKey(WidthProperty);
  }
}
