/*
 * Builds a DataTable whose rows come from a list nested inside each record. It queries DbType
 * objects with the Where filter and follows EmbeddedProperty to a collection on each object. It
 * then writes one row per collection item, with columns taken from EmbeddedType.
 */
using Seltabex.Database;
using System.Data;

namespace Diag.Database;

public sealed class DbRealmListQuery : DbRealmQuery
{
  public Type EmbeddedType { get; set; }

  public string EmbeddedProperty { get; set; }

  public override DataTable CreateDataTable(IDbFile dbFile, DecryptionKey decryptionKey, string name)
  {
    var mi = GetMiForAll(DbType);

    var columns = new Dictionary<string, DbColumn>();
    foreach (var c in Columns)
    {
      // Keyed by PropertyName so encrypted columns can be found by column name; a duplicate
      // PropertyName throws here.
      columns.Add(c.PropertyName, c);
    }

    using var dbReader = dbFile.GetDbReader();

    var queryable = InvokeAllFromDb(mi, dbReader, Where, IsFiltered);

    var dt = CreateDataTable(EmbeddedType, name);

    foreach (var o1 in queryable)
    {
      var o = o1;
      // A dotted path such as "Info.Items" reads o.Info and then .Items. A missing property or a
      // null value stops the walk at null, and that record adds no rows.
      foreach (var p in EmbeddedProperty.Split('.'))
      {
        o = o.GetType().GetProperty(p)?.GetValue(o, null);
        if (null == o)
        {
          break;
        }
      }

      var listEnumerable = o as System.Collections.IEnumerable;
      if (listEnumerable != null)
      {
        foreach (var listItem in listEnumerable)
        {
          var index = 0;
          var dr = dt.NewRow();     
          foreach (DataColumn dc in dt.Columns)
          {
            if (dc.ExtendedProperties["PI"] is PiExtendedProperty pi)
            { 
              dr[index] = pi.PropertyInfo.GetValue(listItem);

              // Decrypt data if needed
              if (columns.TryGetValue(dc.ColumnName, out var column) && column.IsEncrypted && decryptionKey != null)
              {
                // Runs only for columns marked IsEncrypted, and only when a key was given;
                // otherwise the raw value stays.
                dr[index] = decryptionKey.Decrypt(dr[index].ToString());
              }
            }

            index++;
          }

          dt.Rows.Add(dr);
        }
      }
    }

    return dt;

  }
}
