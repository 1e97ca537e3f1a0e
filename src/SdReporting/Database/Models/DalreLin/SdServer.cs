/*
 * Holds one server's connectivity state in two forms: connection timestamps and result, DNS
 * outcome, host, address, URL, group, product and server type. SdServerCache is a plain object.
 * SdServer is the Realm object that gets stored. The cache's Create copies each of its twelve
 * values into a new SdServer, so a server is filled in on the cache first and then turned into the
 * persisted form.
 */
using MongoDB.Bson;

using Realms;

namespace Diag.Database.Models.DalreLin {
  using System;

  using PropertyChanged;

  [DoNotNotify]
  public sealed class SdServerCache : IRealmObjectCache {
    public DateTimeOffset ConnectionOk { get; set; }

    public DateTimeOffset ConnectionFailed { get; set; }

    public DateTimeOffset ConnectionAttempted { get; set; }

    public bool IsConnected { get; set; }

    public bool IsDnsValid { get; set; }

    public string DnsError { get; set; }

    public string Group { get; set; }

    public string Hostname { get; set; }

    public string IpAddress { get; set; }

    public string Url { get; set; }

    public string ProductShortNameStr { get; set; }

    public string ServerType { get; set; }

    /// <summary>
    /// Returns a new SdServer that is not added to a realm here. A property added to both classes
    /// but not listed here is silently lost when converting.
    /// </summary>
    public RealmObject Create() => new SdServer { ConnectionOk = this.ConnectionOk, ConnectionFailed = this.ConnectionFailed, ConnectionAttempted = this.ConnectionAttempted, IsConnected = this.IsConnected, IsDnsValid = this.IsDnsValid, DnsError = this.DnsError, Group = this.Group, Hostname = this.Hostname, IpAddress = this.IpAddress, Url = this.Url, ProductShortNameStr = this.ProductShortNameStr, ServerType = this.ServerType };
  }

  [DoNotNotify]
  public sealed class SdServer : RealmObject {
    [DoNotNotify]
    public DateTimeOffset ConnectionOk { get; set; }

    [DoNotNotify]
    public DateTimeOffset ConnectionFailed { get; set; }

    [DoNotNotify]
    public DateTimeOffset ConnectionAttempted { get; set; }

    [DoNotNotify]
    public bool IsConnected { get; set; }

    [DoNotNotify]
    public bool IsDnsValid { get; set; }

    [DoNotNotify]
    public string DnsError { get; set; }

    /// <summary>
    /// Group is indexed so queries that filter or group servers by it can use the index.
    /// </summary>
    [DoNotNotify, Indexed]
    public string Group { get; set; }

    [DoNotNotify]
    public string Hostname { get; set; }

    [DoNotNotify]
    public string IpAddress { get; set; }

    [DoNotNotify]
    public string Url { get; set; }

    /// <summary>
    /// The stored string, not the enum, is indexed, so queries on product must compare against
    /// ProductShortNameStr.
    /// </summary>
    [DoNotNotify, Indexed]
    public string ProductShortNameStr { get; set; }

    /// <summary>
    /// This is parsed from ProductShortNameStr on each read and has no setter, so a product change
    /// is made by writing the string.
    /// </summary>
    public ProductName.ProductShortName ProductShortName => Lib.SdConvert.GetEnum<ProductName.ProductShortName>(this.ProductShortNameStr);

    [DoNotNotify]
    public string ServerType { get; set; }
  }
}
