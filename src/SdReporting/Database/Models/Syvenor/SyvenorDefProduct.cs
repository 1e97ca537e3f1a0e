/*
 * Holds a definition's product-usage data in plain memory so it can be filled in before anything
 * touches the database. Create then turns it into a stored SyvenorDefProduct. The two classes
 * carry the same fields, except that the stored class also offers ProductShortName, which is
 * parsed from ProductShortNameStr.
 */
using Realms;
using Diag.Lib;

namespace Diag.Database.Models.Syvenor
{
  /// <summary>
  /// memory cache class
  /// </summary>
  public sealed class SyvenorDefProductCache : IRealmObjectCache
  {

    /// <summary>
    /// Strings start as null and flags start as false, so any field a caller never sets is stored
    /// with that value.
    /// </summary>
    public string SyvenorDefId { get; set; } = null;
    public string DefName { get; set; } = null;
    public string DefType { get; set; } = null;
    public string ProductShortNameStr { get; set; } = null;
    public string Product { get; set; } = null;

    public bool IsDirExists { get; set; } = false;
    public bool IsCurDefs { get; set; } = false;
    public bool IsUsage1AndUsage2Equal { get; set; } = false;

    public string Dir { get; set; } = null;
    public string DirId { get; set; } = null;
    public string Usage1Type { get; set; } = null;
    public string Usage1Location { get; set; } = null;
    public string Usage2Type { get; set; } = null;
    public string Usage2Location { get; set; } = null;

    /// <summary>
    /// Copies every field into a new SyvenorDefProduct; a field added to the stored class must also
    /// be added here or it is stored with its default.
    /// </summary>
    public RealmObject Create()
    {
      // ProductShortName is not copied, because it has no setter and is derived from
      // ProductShortNameStr.
      return new SyvenorDefProduct()
      {
        SyvenorDefId = SyvenorDefId,
        DefName = DefName,
        DefType = DefType,
        ProductShortNameStr = ProductShortNameStr,
        Product = Product,
        IsDirExists = IsDirExists,
        IsCurDefs = IsCurDefs,
        IsUsage1AndUsage2Equal = IsUsage1AndUsage2Equal,
        Dir = Dir,
        DirId = DirId,
        Usage1Type = Usage1Type,
        Usage1Location = Usage1Location,
        Usage2Type = Usage2Type,
        Usage2Location = Usage2Location
      };
    }

  }


  public sealed class SyvenorDefProduct : RealmObject
  {

    /// <summary>
    /// SyvenorDefId and ProductShortNameStr are indexed, which speeds up Realm queries that filter
    /// on them.
    /// </summary>
    [Indexed]
    public string SyvenorDefId { get; set; }
    public string DefName { get; set; }
    public string DefType { get; set; }
    [Indexed]
    public string ProductShortNameStr { get; set; }

    /// <summary>
    /// Parsed from ProductShortNameStr on every read and never stored as a column of its own.
    /// </summary>
    public ProductName.ProductShortName ProductShortName
    {
      get
      {
        return SdConvert.GetEnum<ProductName.ProductShortName>(ProductShortNameStr);
      }
    }

    public string Product { get; set; }

    public bool IsDirExists { get; set; }
    public bool IsCurDefs { get; set; }
    public bool IsUsage1AndUsage2Equal { get; set; }

    public string Dir { get; set; }
    public string DirId { get; set; }
    public string Usage1Type { get; set; }
    public string Usage1Location { get; set; }
    public string Usage2Type { get; set; }
    public string Usage2Location { get; set; }

  }
}
