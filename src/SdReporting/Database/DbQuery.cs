/*
 * Abstract base for queries that turn database contents into a DataTable, carrying a Where filter,
 * a filtered flag and the column descriptors to fill. The JSON attributes write a type
 * discriminator so a serialized query reads back as the right subclass; unknown subclasses are
 * read as their nearest listed ancestor.
 */
using Seltabex.Database;
using Diag.Lib;
using System.Collections.Generic;
using System.Data;
using System.Text.Json.Serialization;

namespace Diag.Database;

[JsonDerivedType(typeof(DbRealmQuery), "Diag.Database.DbRealmQuery")]
[JsonDerivedType(typeof(DbQuery), "Diag.Database.DbQuery")]
[JsonPolymorphic(UnknownDerivedTypeHandling = JsonUnknownDerivedTypeHandling.FallBackToNearestAncestor)]
public abstract class DbQuery
{
  public bool IsFiltered { get; set; }

  public abstract DataTable CreateDataTable(IDbFile dbFile, DecryptionKey decryptionKey, string name);

  public abstract DataTable CreateDataTable(IDbFile dbFile, string name);

  public abstract DataTable CreateDataTable(IDbReader dbReader, DecryptionKey decryptionKey, string name);

  public abstract DataTable CreateDataTable(IDbReader dbReader, string name);

  public string Where { get; set; }

  public List<DbColumn> Columns { get; set; } = new();
}
