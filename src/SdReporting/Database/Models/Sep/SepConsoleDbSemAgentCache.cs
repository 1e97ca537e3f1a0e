/*
 * Holds a flat set of endpoint agent values and turns them into a persisted SepConsoleDbSemAgent
 * through Create. The properties are ordinary auto-properties with no validation, so callers can
 * fill them in any order, and Create copies whatever they hold at that moment. Each call builds a
 * new object, so two calls give two independent records, and nothing is written to a realm until
 * the caller adds the result. Numeric status fields stay as raw int or long codes, and strings
 * pass through as given, null included.
 */
using Realms;

namespace Diag.Database.Models.Sep
{
    /// <summary>
    /// Implements IRealmObjectCache, so code that works through that interface can build the
    /// matching realm object without knowing this concrete type.
    /// </summary>
    public sealed class SepConsoleDbSemAgentCache : IRealmObjectCache
    {
        /// <summary>
        /// AgentId and the other string fields may be null. Create copies null through unchanged
        /// and applies no default or trimming.
        /// </summary>
        public string AgentId { get; set; }
        public string AgentType { get; set; }
        /// <summary>
        /// Kept as a raw int code. Nothing here maps it to named values, so its meaning comes from
        /// whatever filled the cache.
        /// </summary>
        public int ROsType { get; set; }
        public string ComputerId { get; set; }
        public string DomainId { get; set; }
        public string GroupId { get; set; }
        public string AgentVersion { get; set; }
        public string IdsVersion { get; set; }
        public string IdsSerialNo { get; set; }
        public int HiStatus { get; set; }
        public int HiReasonCode { get; set; }
        public string HiReasonDesc { get; set; }
        /// <summary>
        /// CreationTime and the other long time fields are copied as raw numbers, with no unit or
        /// time zone conversion. In the identity map cache, DateChanged is a DateTimeOffset
        /// instead.
        /// </summary>
        public long CreationTime { get; set; }
        public int Status { get; set; }
        public long LastUpdateTime { get; set; }
        public string LastServerId { get; set; }
        public string LastSiteId { get; set; }
        public long TimeStamp { get; set; }
        /// <summary>
        /// Has the same name as the primary key of SepConsoleDbPattern, but nothing in this class
        /// looks up or checks a matching pattern record.
        /// </summary>
        public string PatternIdx { get; set; }
        /// <summary>
        /// The OnOff fields are int rather than bool, so any value, not just 0 and 1, is stored as
        /// given.
        /// </summary>
        public int ApOnOff { get; set; }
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
        /// <summary>
        /// FreeMem and FreeDisk use long, so sizes beyond the int range fit without overflow.
        /// </summary>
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
        /// <summary>
        /// DeployStatus and the Deploy string fields carry the deployment state as given. The code
        /// does not compare DeployPreVer, DeployTargetVer and DeployRunningVer.
        /// </summary>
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
        /// <summary>
        /// Stored as a long rather than a string, and Create copies the number without formatting
        /// or parsing it.
        /// </summary>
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
        /// Each of the four SaepPolicyIdVerTs fields is a single string, and this class does not
        /// split or parse them.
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
        /// DcOnOff is the last field copied. The property list and the initializer in Create follow
        /// the same order, which makes a gap between them easy to spot.
        /// </summary>
        public int DcOnOff { get; set; }

        /// <summary>
        /// Returns the base RealmObject type so callers can treat the cache classes alike. A caller
        /// that needs agent fields must cast the result to SepConsoleDbSemAgent.
        /// </summary>
        public RealmObject Create()
        {
            // A new field needs a matching property on SepConsoleDbSemAgent and a line in this
            // initializer. A field left out of the initializer keeps its default value on the
            // created object, and no error is raised.
            return new SepConsoleDbSemAgent
            {
                AgentId = AgentId,
                AgentType = AgentType,
                ROsType = ROsType,
                ComputerId = ComputerId,
                DomainId = DomainId,
                GroupId = GroupId,
                AgentVersion = AgentVersion,
                IdsVersion = IdsVersion,
                IdsSerialNo = IdsSerialNo,
                HiStatus = HiStatus,
                HiReasonCode = HiReasonCode,
                HiReasonDesc = HiReasonDesc,
                CreationTime = CreationTime,
                Status = Status,
                LastUpdateTime = LastUpdateTime,
                LastServerId = LastServerId,
                LastSiteId = LastSiteId,
                TimeStamp = TimeStamp,
                PatternIdx = PatternIdx,
                ApOnOff = ApOnOff,
                Infected = Infected,
                WorstInfectionIdx = WorstInfectionIdx,
                LastScanTime = LastScanTime,
                LastVirusTime = LastVirusTime,
                ContentUpdate = ContentUpdate,
                AvEngineOnOff = AvEngineOnOff,
                TamperOnOff = TamperOnOff,
                MajorVersion = MajorVersion,
                MinorVersion = MinorVersion,
                RebootRequired = RebootRequired,
                RebootReason = RebootReason,
                TimeZone = TimeZone,
                FirewallOnOff = FirewallOnOff,
                FreeMem = FreeMem,
                FreeDisk = FreeDisk,
                LastDownloadTime = LastDownloadTime,
                CurrentClientId = CurrentClientId,
                PtpOnOff = PtpOnOff,
                LastHeuristicThreatTime = LastHeuristicThreatTime,
                BashStatus = BashStatus,
                DaOnOff = DaOnOff,
                CidsDrvOnOff = CidsDrvOnOff,
                CidsSilentMode = CidsSilentMode,
                CidsDrvMulfCode = CidsDrvMulfCode,
                CidsBrowserIeOnOff = CidsBrowserIeOnOff,
                CidsBrowserFfOnOff = CidsBrowserFfOnOff,
                CidsEngineVersion = CidsEngineVersion,
                DeployStatus = DeployStatus,
                DeployMsg = DeployMsg,
                DeployPreVer = DeployPreVer,
                DeployTargetVer = DeployTargetVer,
                DeployRunningVer = DeployRunningVer,
                DeployTimeStamp = DeployTimeStamp,
                OsBitType = OsBitType,
                ElamOnOff = ElamOnOff,
                OsElamStatus = OsElamStatus,
                IsNpvdiClient = IsNpvdiClient,
                SvaId = SvaId,
                LastConnectedIpAddr = LastConnectedIpAddr,
                InstallType = InstallType,
                PepOnOff = PepOnOff,
                IpsServerSigOnOff = IpsServerSigOnOff,
                IpsOobOnOff = IpsOobOnOff,
                EdrStatus = EdrStatus,
                AtpServer = AtpServer,
                HidLevel = HidLevel,
                HidOnOff = HidOnOff,
                LbOnOff = LbOnOff,
                PepaOnOff = PepaOnOff,
                ExcpWlSaepPolicyIdVerTs = ExcpWlSaepPolicyIdVerTs,
                ExcpBlSaepPolicyIdVerTs = ExcpBlSaepPolicyIdVerTs,
                MemSaepPolicyIdVerTs = MemSaepPolicyIdVerTs,
                HidSaepPolicyIdVerTs = HidSaepPolicyIdVerTs,
                NtrStatus = NtrStatus,
                TdadOnOff = TdadOnOff,
                TdadStatusId = TdadStatusId,
                TdadMessage = TdadMessage,
                TdadGlobalDataDownloadTime = TdadGlobalDataDownloadTime,
                UrlOnOff = UrlOnOff,
                TdadGlobalDataProcessingDoneTime = TdadGlobalDataProcessingDoneTime,
                NtrMessage = NtrMessage,
                CidsBrowserChromeOnOff = CidsBrowserChromeOnOff,
                TelemetryOnOff = TelemetryOnOff,
                AcOnOff = AcOnOff,
                DcOnOff = DcOnOff
            };
        }
    }
}
