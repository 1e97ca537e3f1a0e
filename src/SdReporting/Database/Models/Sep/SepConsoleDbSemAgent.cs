/*
 * Defines a flat record for one agent row that Realm persists. Each public auto-property with a
 * getter and setter becomes a stored column, and the class holds no logic of its own. Lookups by
 * the primary key or by an indexed column can use an index; other columns can still be filtered,
 * but only by scanning.
 */
using Realms;

namespace Diag.Database.Models.Sep;

/// <summary>
/// Sealed and derived from RealmObject, so Realm's weaving handles persistence; once an instance is
/// managed by a Realm, any property change must happen inside a write transaction.
/// </summary>
public sealed class SepConsoleDbSemAgent : RealmObject {
    /// <summary>
    /// AgentId is the primary key, so a plain Add of a second object with the same key throws;
    /// re-storing an agent needs Add with update set to true. The key can't be changed once the
    /// object is managed.
    /// </summary>
    [PrimaryKey] public string AgentId { get; set; }
    public string AgentType { get; set; }
    /// <summary>
    /// Indexing speeds equality lookups on this column but makes writes slower and the file larger;
    /// the same trade-off holds for every indexed property below.
    /// </summary>
    [Indexed] public int ROsType { get; set; }
    [Indexed] public string ComputerId { get; set; }
    [Indexed] public string DomainId { get; set; }
    [Indexed] public string GroupId { get; set; }
    [Indexed] public string AgentVersion { get; set; }
    public string IdsVersion { get; set; }
    public string IdsSerialNo { get; set; }
    public int HiStatus { get; set; }
    public int HiReasonCode { get; set; }
    public string HiReasonDesc { get; set; }
    /// <summary>
    /// Times are plain long columns with no conversion here, so readers get back whatever unit the
    /// writer used.
    /// </summary>
    public long CreationTime { get; set; }
    [Indexed] public int Status { get; set; }
    [Indexed] public long LastUpdateTime { get; set; }
    [Indexed] public string LastServerId { get; set; }
    [Indexed] public string LastSiteId { get; set; }
    public long TimeStamp { get; set; }
    [Indexed] public string PatternIdx { get; set; }
    [Indexed] public int ApOnOff { get; set; }
    public int Infected { get; set; }
    public int WorstInfectionIdx { get; set; }
    public long LastScanTime { get; set; }
    public long LastVirusTime { get; set; }
    public int ContentUpdate { get; set; }
    public int AvEngineOnOff { get; set; }
    public int TamperOnOff { get; set; }
    public int MajorVersion { get; set; }
    public int MinorVersion { get; set; }
    public int RebootRequired { get; set; }
    public string RebootReason { get; set; }
    public int TimeZone { get; set; }
    public int FirewallOnOff { get; set; }
    public long FreeMem { get; set; }
    public long FreeDisk { get; set; }
    public long LastDownloadTime { get; set; }
    public string CurrentClientId { get; set; }
    public int PtpOnOff { get; set; }
    public long LastHeuristicThreatTime { get; set; }
    public int BashStatus { get; set; }
    public int DaOnOff { get; set; }
    public int CidsDrvOnOff { get; set; }
    public int CidsSilentMode { get; set; }
    public int CidsDrvMulfCode { get; set; }
    public int CidsBrowserIeOnOff { get; set; }
    public int CidsBrowserFfOnOff { get; set; }
    public string CidsEngineVersion { get; set; }
    public int DeployStatus { get; set; }
    public string DeployMsg { get; set; }
    public string DeployPreVer { get; set; }
    public string DeployTargetVer { get; set; }
    public string DeployRunningVer { get; set; }
    public long DeployTimeStamp { get; set; }
    public string OsBitType { get; set; }
    public int ElamOnOff { get; set; }
    public int OsElamStatus { get; set; }
    public int IsNpvdiClient { get; set; }
    public string SvaId { get; set; }
    public long LastConnectedIpAddr { get; set; }
    public int InstallType { get; set; }
    public int PepOnOff { get; set; }
    public int IpsServerSigOnOff { get; set; }
    public int IpsOobOnOff { get; set; }
    public int EdrStatus { get; set; }
    public string AtpServer { get; set; }
    public int HidLevel { get; set; }
    public int HidOnOff { get; set; }
    public int LbOnOff { get; set; }
    public int PepaOnOff { get; set; }
    /// <summary>
    /// Realm stores these strings exactly as given and never parses them, so any structure inside
    /// them is handled only by their readers.
    /// </summary>
    public string ExcpWlSaepPolicyIdVerTs { get; set; }
    public string ExcpBlSaepPolicyIdVerTs { get; set; }
    public string MemSaepPolicyIdVerTs { get; set; }
    public string HidSaepPolicyIdVerTs { get; set; }
    public int NtrStatus { get; set; }
    public int TdadOnOff { get; set; }
    public int TdadStatusId { get; set; }
    public string TdadMessage { get; set; }
    public long TdadGlobalDataDownloadTime { get; set; }
    public int UrlOnOff { get; set; }
    public long TdadGlobalDataProcessingDoneTime { get; set; }
    public string NtrMessage { get; set; }
    public int CidsBrowserChromeOnOff { get; set; }
    public int TelemetryOnOff { get; set; }
    public int AcOnOff { get; set; }
    /// <summary>
    /// Adding, removing or renaming a property here changes the Realm schema, and an existing
    /// database file then needs a higher schema version and a migration before it will open.
    /// </summary>
    public int DcOnOff { get; set; }
}
