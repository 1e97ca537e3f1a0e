/*
 * Holds a plain copy of one firewall rule's settings and turns it into a WinFirewall2Rule Realm
 * object through Create, its IRealmObjectCache member. Values are copied one to one with no
 * conversion or validation, so null strings and false flags pass through unchanged. Nothing here
 * touches a Realm, so a cache object can be filled with no open database or transaction.
 */
namespace Diag.Database.Models.Win {

  using PropertyChanged;
  using Realms;

  public sealed class WinFirewall2RuleCache : IRealmObjectCache {

    public string Profiles { get; set; }
    public string ServiceName { get; set; }
    public string Name { get; set; }
    public string LocalAddresses { get; set; }
    public string RemoteAddresses { get; set; }
    public string Protocol { get; set; }
    public string LocalPorts { get; set; }
    public string RemotePorts { get; set; }
    public bool IsEnabled { get; set; }
    public bool IsServiceRule { get; set; }
    public bool IsEdgeTraversal { get; set; }
    public string Application { get; set; }
    public string Description { get; set; }
    public string Group { get; set; }
    public string ResolvedGroup { get; set; }
    public string Interfaces { get; set; }
    public string InterfaceTypes { get; set; }
    public string IcmpTypesAndCodes { get; set; }
    public string Action { get; set; }
    public string Direction { get; set; }
    public string EdgeTraversalOptions { get; set; }
    public string File { get; set; }
    public string FileId { get; set; }
    public bool IsFromServiceRestrictions { get; set; }

    /// <summary>
    /// Returns a new unmanaged WinFirewall2Rule that is not added to any Realm here. The caller
    /// must add it in a write transaction for it to be stored.
    /// </summary>
    public RealmObject Create() {
      // All 24 properties are copied by name. A property added to this class or to
      // WinFirewall2Rule must also be added here, or its value is silently lost when the object is
      // created.
      return new WinFirewall2Rule {
        Profiles                    = Profiles,
        ServiceName                 = ServiceName,
        Name                        = Name,
        LocalAddresses              = LocalAddresses,
        RemoteAddresses             = RemoteAddresses,
        Protocol                    = Protocol,
        LocalPorts                  = LocalPorts,
        RemotePorts                 = RemotePorts,
        IsEnabled                   = IsEnabled,
        IsServiceRule               = IsServiceRule,
        IsEdgeTraversal             = IsEdgeTraversal,
        Application                 = Application,
        Description                 = Description,
        Group                       = Group,
        ResolvedGroup               = ResolvedGroup,
        Interfaces                  = Interfaces,
        InterfaceTypes              = InterfaceTypes,
        IcmpTypesAndCodes           = IcmpTypesAndCodes,
        Action                      = Action,
        Direction                   = Direction,
        EdgeTraversalOptions        = EdgeTraversalOptions,
        File                        = File,
        FileId                      = FileId,
        IsFromServiceRestrictions   = IsFromServiceRestrictions
      };
    }

  }

}
