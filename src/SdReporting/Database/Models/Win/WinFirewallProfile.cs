/*
 * Pairs a plain cache of one firewall profile's settings with its Realm model.
 * WinFirewall2ProfileCache.Create copies all five string values unchanged into a new, unmanaged
 * WinFirewall2Profile.
 */
namespace Diag.Database.Models.Win {

  using PropertyChanged;
  using Realms;

  public sealed class WinFirewall2ProfileCache : IRealmObjectCache {

    public string Type { get; set; }
    public string DefaultInboundAction { get; set; }
    public string DefaultOutboundAction { get; set; }
    public string ExcludedInterfaces { get; set; }
    public string Flags { get; set; }

    public RealmObject Create() {
      return new WinFirewall2Profile {
        Type                  = Type,
        DefaultInboundAction  = DefaultInboundAction,
        DefaultOutboundAction = DefaultOutboundAction,
        ExcludedInterfaces    = ExcludedInterfaces,
        Flags                 = Flags
      };
    }
  }

  /// <summary>
  /// Has no primary key, so each added profile becomes its own record even when two profiles share
  /// a Type.
  /// </summary>
  public sealed class WinFirewall2Profile : RealmObject {

    [DoNotNotify]
    public string Type { get; set; }

    [DoNotNotify]
    public string DefaultInboundAction { get; set; }

    [DoNotNotify]
    public string DefaultOutboundAction { get; set; }

    [DoNotNotify]
    public string ExcludedInterfaces { get; set; }

    [DoNotNotify]
    public string Flags { get; set; }

  }

}
