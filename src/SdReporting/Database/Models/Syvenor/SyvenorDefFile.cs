/*
 * A Realm-stored record for one file of a definition: where the file was found, its expected and
 * computed hashes, and the result of comparing them. The product and the hash status are kept as
 * strings. Read-only properties turn them into enums by parsing the stored text on each read.
 */
using Realms;
using Diag.Lib;

namespace Diag.Database.Models.Syvenor
{
  public sealed class SyvenorDefFile : RealmObject
  {

    public class Enums
    {
      /// <summary>
      /// Unknown is listed first, so it has the value zero and is what an unset ShaStatus holds.
      /// </summary>
      public enum ShaStatus
      {
        Unknown,
        ShaNotInGrd,
        FileNotPresent,
        NotEqual,
        Equal,
        ExceptionDuringHashing,
        // Names the callers use for the same states.
        Unequal = NotEqual,
        Exception = ExceptionDuringHashing,
      }
    }

    [Indexed]
    public string SyvenorDefId { get; set; }
    public string DefName { get; set; }
    public string DefType { get; set; }
    [Indexed]
    public string ProductShortNameStr { get; set; }

    public ProductName.ProductShortName ProductShortName
    {
      get
      {
        return SdConvert.GetEnum<ProductName.ProductShortName>(ProductShortNameStr);
      }
    }

    public string Filename { get; set; }
    [Indexed]
    public string FileId { get; set; }
    public bool IsExecutable { get; set; }
    public bool IsInDir { get; set; }
    public bool IsInCat { get; set; }
    public bool IsInGrd { get; set; }
    public bool IsRequired { get; set; }
    public string CatSections { get; set; }
    public string GrdSha1 { get; set; }
    public string GrdSha256 { get; set; }
    public string FileHash { get; set; }
    public string FileHashType { get; set; }
    public string FileHashStatus { get; set; }

    /// <summary>
    /// This property is getter-only, so Realm stores just the FileHashStatus string. Because of the
    /// aliases, "Unequal" and "NotEqual" stand for the same enum value.
    /// </summary>
    public SyvenorDefFile.Enums.ShaStatus FileHashStatusType
    {
      get
      {
        return SdConvert.GetEnum<SyvenorDefFile.Enums.ShaStatus>(FileHashStatus);
      }
    }

  }
}
