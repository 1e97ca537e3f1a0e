/*
 * Holds one definition file's fields as plain settable values and builds a SyvenorDefFile from
 * them in Create. No value is checked or converted here, so nulls and empty strings pass through
 * unchanged.
 */
using Realms;

namespace Diag.Database.Models.Syvenor {
  /// <summary>
  /// Callers can set the properties in any order; Create reads them all only when it is called.
  /// </summary>
  public sealed class SyvenorDefFileCache: IRealmObjectCache {
    public string SyvenorDefId {get; set;}
    public string DefName {get; set;}
    public string DefType {get; set;}
    public string ProductShortNameStr {get; set;}
    public string Filename {get; set;}
    public string FileId {get; set;}
    public bool IsExecutable {get; set;}
    public bool IsInDir {get; set;}
    public bool IsInCat {get; set;}
    public bool IsInGrd {get; set;}
    public bool IsRequired {get; set;}
    public string CatSections {get; set;}
    public string GrdSha1 {get; set;}
    public string GrdSha256 {get; set;}
    /// <summary>
    /// The hash and its type and status are three independent strings; nothing here keeps them
    /// consistent.
    /// </summary>
    public string FileHash {get; set;}
    public string FileHashType {get; set;}
    public string FileHashStatus {get; set;}

    /// <summary>
    /// Each call returns a new unmanaged SyvenorDefFile with every value copied across, so adding a
    /// property here also needs a matching line in this initializer.
    /// </summary>
    public RealmObject Create() {
      // Later changes to this cache do not reach an object already returned, since each value is
      // read at creation.
      return
          new SyvenorDefFile {
              SyvenorDefId = SyvenorDefId,
              DefName = DefName,
              DefType = DefType,
              ProductShortNameStr = ProductShortNameStr,
              Filename = Filename,
              FileId = FileId,
              IsExecutable = IsExecutable,
              IsInDir = IsInDir,
              IsInCat = IsInCat,
              IsInGrd = IsInGrd,
              IsRequired = IsRequired,
              CatSections = CatSections,
              GrdSha1 = GrdSha1,
              GrdSha256 = GrdSha256,
              FileHash = FileHash,
              FileHashType = FileHashType,
              FileHashStatus = FileHashStatus
          };
    }
  }
}
