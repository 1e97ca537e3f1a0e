/*
 * Groups the family name, product name and SdMaps data of one database.
 */
namespace Diag.Database;

public class DbData
{
  public FamilyName FamilyName { get; set; }

  public ProductName ProductName { get; set; }

  public SdMaps SdMaps { get; set; }
}
