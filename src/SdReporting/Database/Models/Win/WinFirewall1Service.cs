/*
 * Defines a Realm-stored record of one firewall service entry. Each property is marked
 * DoNotNotify, so the PropertyChanged weaver adds no change-notification code to it.
 */
namespace Diag.Database.Models.Win {

  using PropertyChanged;
  using Realms;

  public sealed class WinFirewall1Service : RealmObject {

    /// <summary>
    /// Realm primary key, so no two stored services can share an Id.
    /// </summary>
    [PrimaryKey]
    [DoNotNotify]
    public long Id { get; set; }

    [DoNotNotify]
    public string Name { get; set; }

    [DoNotNotify]
    public string Profile { get; set; }

    [DoNotNotify]
    public string IpVersion { get; set; }

    [DoNotNotify]
    public string Scope { get; set; }

    [DoNotNotify]
    public string RemoteAddresses { get; set; }

    [DoNotNotify]
    public bool IsEnabled { get; set; }

    [DoNotNotify]
    public bool IsCustomized { get; set; }

    [DoNotNotify]
    public string Type { get; set; }

  }

}
