/*
 * Pairs a plain cache of firewall product fields with its Realm model. Create copies the four
 * values into a new WinFirewall2Product, and none of that model's properties get
 * change-notification weaving.
 */
namespace Diag.Database.Models.Win {

  using PropertyChanged;
  using Realms;

  public sealed class WinFirewall2ProductCache : IRealmObjectCache {

    public string Name { get; set; }
    public string File { get; set; }
    public string FileId { get; set; }
    public string RuleCategories { get; set; }

    /// <summary>
    /// The object is not added to any Realm here, and null values are copied as they are.
    /// </summary>
    public RealmObject Create() {
      return new WinFirewall2Product { 
        Name            = Name,
        File            = File,
        FileId          = FileId,
        RuleCategories  = RuleCategories
      };
    }

  }

  public sealed class WinFirewall2Product : RealmObject {

    [DoNotNotify]
    public string Name { get; set; }

    [DoNotNotify]
    public string File { get; set; }

    [DoNotNotify]
    public string FileId { get; set; }

    [DoNotNotify]
    public string RuleCategories { get; set; }

  }

}
