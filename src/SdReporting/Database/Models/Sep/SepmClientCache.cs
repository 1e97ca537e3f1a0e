/*
 * Collects a client record's values in a plain object that is not tied to any Realm instance, then
 * turns them into a persistable SepmClient through Create. Callers fill the properties in any
 * order and call Create once the record is complete. Create copies each property one to one, with
 * no conversion or validation, so the persisted object mirrors exactly what was assigned here.
 */
using Realms;
using System;

namespace Diag.Database.Models.Sep {
	/// <summary>
	/// Because this class is not a RealmObject, it can be built and passed around without an open
	/// realm. SepmClient must expose a property of the same name and type for every one set in
	/// Create.
	/// </summary>
	public sealed class SepmClientCache : IRealmObjectCache
	{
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
		/// Stored separately from the text OSType. Create copies both independently, so nothing
		/// here keeps the two consistent.
		/// </summary>
		public long R_OSType { get; set; }
		public string OSPlatform { get; set; }
		public string Kernel { get; set; }
		public string OSServicePack { get; set; }
		public string OSLang { get; set; }
		public string TimeZone { get; set; }
		/// <summary>
		/// Disk and memory sizes are copied unchanged, so whatever unit the filler uses reaches
		/// SepmClient as is. There is no check that free stays at or below total.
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
		/// These integer status values default to 0 when never assigned, and Create copies that 0
		/// like any other value.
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
		/// Times are kept as raw long values, and their unit is set by whoever fills them in. An
		/// unassigned time reaches SepmClient as 0.
		/// </summary>
		public long LastCheckInTime { get; set; }
		public long LastScanTime { get; set; }
		public long LastVirusTime { get; set; }
		public int Infected { get; set; }
		public int RebootRequired { get; set; }
		public string RebootReason { get; set; }
		public string WorstInfection { get; set; }
		/// <summary>
		/// Defaults to false when never set, so a cache left unassigned produces a client with
		/// IsLatest false.
		/// </summary>
		public bool IsLatest { get; set; }

		/// <summary>
		/// Returns a new, unmanaged SepmClient that is persisted only once a caller adds it to a
		/// realm. A property added to this class but not assigned here is silently dropped.
		/// </summary>
		public RealmObject Create()
		{
			return new SepmClient
			{
				ComputerId = this.ComputerId,
				ComputerName = this.ComputerName,
				ComputerDomainName = this.ComputerDomainName,
				ServerGroup = this.ServerGroup,
				ClientGroup = this.ClientGroup,
				ParentServer = this.ParentServer,
				LastSite = this.LastSite,
				AgentVersion = this.AgentVersion,
				AgentType = this.AgentType,
				Status = this.Status,
				HardwareKey = this.HardwareKey,
				Hypervisor = this.Hypervisor,
				OS = this.OS,
				OSType = this.OSType,
				R_OSType = this.R_OSType,
				OSPlatform = this.OSPlatform,
				Kernel = this.Kernel,
				OSServicePack = this.OSServicePack,
				OSLang = this.OSLang,
				TimeZone = this.TimeZone,
				FreeDisk = this.FreeDisk,
				TotalDisk = this.TotalDisk,
				FreeMem = this.FreeMem,
				TotalMem = this.TotalMem,
				CPU = this.CPU,
				CPUSpeed = this.CPUSpeed,
				CPUCount = this.CPUCount,
				IPAddress1 = this.IPAddress1,
				IPAddress2 = this.IPAddress2,
				DefGateway = this.DefGateway,
				DNSServer = this.DNSServer,
				APStatusI = this.APStatusI,
				AVEngineStatusI = this.AVEngineStatusI,
				BASHStatusI = this.BASHStatusI,
				CIDSStatusI = this.CIDSStatusI,
				DAStatusI = this.DAStatusI,
				FWStatusI = this.FWStatusI,
				PTPStatusI = this.PTPStatusI,

				TPStatusI = this.TPStatusI,
				ELAMStatusI = this.ELAMStatusI,
				OSELAMStatusI = this.OSELAMStatusI,
				AVStatus = this.AVStatus,
				FWStatus = this.FWStatus,
				IPSStatus = this.IPSStatus,
				PTPStatus = this.PTPStatus,
				DAStatus = this.DAStatus,
				TPStatus = this.TPStatus,
				AVDefs = this.AVDefs,
				IPSDefs = this.IPSDefs,
				SONARDefs = this.SONARDefs,
				SMRDefs = this.SMRDefs,
				LastCheckInTime = this.LastCheckInTime,
				LastScanTime = this.LastScanTime,
				LastVirusTime = this.LastVirusTime,
				Infected = this.Infected,
				RebootRequired = this.RebootRequired,
				RebootReason = this.RebootReason,
				WorstInfection = this.WorstInfection,
				IsLatest = this.IsLatest
			};
		}

	}
}
