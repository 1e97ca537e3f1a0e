/*
 * Holds one client computer's inventory, agent and protection-state details as a Realm-persisted
 * object with no logic of its own, so callers fill each property and Realm stores every public
 * auto-property as a column.
 */
using Realms;

namespace Diag.Database.Models.Sep
{


    /// <summary>
    /// Preserve with AllMembers keeps the linker from stripping properties whose accessors may look
    /// unused in code, because Realm still needs them.
    /// </summary>
    [Realms.Preserve(AllMembers = true)]
    public sealed class SepmClient : RealmObject
    {
        
        /// <summary>
        /// No property carries a primary-key attribute, so Realm does not enforce one object per
        /// ComputerId, and several objects with the same id can coexist.
        /// </summary>
        public string ComputerId { get; set; }
        
        public string ComputerName { get; set; }
        
        public string ComputerDomainName { get; set; }
        
        public string ServerGroup { get; set; }
        
        public string ClientGroup { get; set; }
        
        public string ParentServer { get; set; }
        
        public string LastSite { get; set; }
        
        public string AgentVersion { get; set; }
        
        public string AgentType { get; set; }
        
        public string Status { get; set; }
        
        public string HardwareKey { get; set; }
        
        public string Hypervisor { get; set; }
        
        public string OS { get; set; }
        
        public string OSType { get; set; }
        
        /// <summary>
        /// Stored beside the string OSType as a separate number; nothing here keeps the two
        /// consistent.
        /// </summary>
        public long R_OSType { get; set; }
        
        public string OSPlatform { get; set; }
        
        public string Kernel { get; set; }
        
        public string OSServicePack { get; set; }
        
        public string OSLang { get; set; }
        
        public string TimeZone { get; set; }
        
        /// <summary>
        /// Free and total values are independent longs; the class never checks that free stays at
        /// or below total, and their units are whatever the writer used.
        /// </summary>
        public long FreeDisk { get; set; }
        
        public long TotalDisk { get; set; }
        
        public long FreeMem { get; set; }
        
        public long TotalMem { get; set; }
        
        public string CPU { get; set; }
        
        public string CPUSpeed { get; set; }
        
        public int CPUCount { get; set; }
        
        public string IPAddress1 { get; set; }
        
        public string IPAddress2 { get; set; }
        
        public string DefGateway { get; set; }
        
        public string DNSServer { get; set; }
        
        /// <summary>
        /// These integer status fields and the string status fields further down are filled
        /// separately; this class does no mapping between them.
        /// </summary>
        public int APStatusI { get; set; }
        
        public int AVEngineStatusI { get; set; }
        
        public int BASHStatusI { get; set; }
        
        public int CIDSStatusI { get; set; }
        
        public int DAStatusI { get; set; }
        
        public int FWStatusI { get; set; }
        
        public int PTPStatusI { get; set; }
        
        public int TPStatusI { get; set; }
        
        public int ELAMStatusI { get; set; }
        
        public int OSELAMStatusI { get; set; }
        
        public string AVStatus { get; set; }
        
        public string FWStatus { get; set; }
        
        public string IPSStatus { get; set; }
        
        public string PTPStatus { get; set; }
        
        public string DAStatus { get; set; }
        
        public string TPStatus { get; set; }
        
        public string AVDefs { get; set; }
        
        public string IPSDefs { get; set; }
        
        public string SONARDefs { get; set; }
        
        public string SMRDefs { get; set; }
        
        /// <summary>
        /// Times are kept as raw long values with no conversion here.
        /// </summary>
        public long LastCheckInTime { get; set; }
        
        public long LastScanTime { get; set; }
        
        public long LastVirusTime { get; set; }
        
        public int Infected { get; set; }
        
        public int RebootRequired { get; set; }
        
        public string RebootReason { get; set; }
        
        public string WorstInfection { get; set; }
        
        /// <summary>
        /// Nothing in this class sets or clears the flag, so code that stores a newer record for
        /// the same computer must update older ones itself.
        /// </summary>
        public bool IsLatest { get; set; }
    }

}
