#pragma warning disable SA1402

namespace Seltabex.Database.Models.Sep
{
    using Realms;
    using PropertyChanged;

	/// <summary>
	/// Preserve with AllMembers keeps every property from being removed by linker trimming, since
	/// Realm reaches them only through its generated accessors and reflection.
	/// </summary>
	[Realms.Preserve(AllMembers = true)]
	public sealed class SepmAvPolicy : RealmObject
	{
		/// <summary>
		/// DoNotNotify tells the PropertyChanged weaver not to add change notifications to this
		/// setter, which leaves property change events to Realm alone. Id has no PrimaryKey
		/// attribute, so Realm allows duplicate or null Ids and gives no lookup by key.
		/// </summary>
		[DoNotNotify]
		public string Id { get; set; }
		[DoNotNotify]
		public string Name { get; set; }
		[DoNotNotify]
		public string Owner { get; set; }
		[DoNotNotify]
		public int Shared { get; set; }
		[DoNotNotify]
		public string Enable { get; set; }
		[DoNotNotify]
		public string UseScanNetDrivePassword { get; set; }
		[DoNotNotify]
		public string LockUnloadServices { get; set; }
		[DoNotNotify]
		public string DisplayMissingDefMessage { get; set; }
		[DoNotNotify]
		public string DisplayOutdatedMessage { get; set; }
		[DoNotNotify]
		public string APEnable { get; set; }
		[DoNotNotify]
		public string APLockEnable { get; set; }
		[DoNotNotify]
		public string APBlockSecurityRiskInstall { get; set; }
		[DoNotNotify]
		public string APScanSecurityRisks { get; set; }
		[DoNotNotify]
		public string APScanAllTypes { get; set; }
		[DoNotNotify]
		public string APForLeaveAloneDeleteInfectedOnCreate { get; set; }
		[DoNotNotify]
		public string APForLeaveAloneDeleteInfectedOnCreateSRT { get; set; }
		[DoNotNotify]
		public string APWhenToScanFiles { get; set; }
		[DoNotNotify]
		public string APBloodhoundLevel { get; set; }
		[DoNotNotify]
		public string APEnableBloodhound { get; set; }
		[DoNotNotify]
		public string APEnableCDRom { get; set; }
		[DoNotNotify]
		public string APEnableFloppyDrive { get; set; }
		[DoNotNotify]
		public string APEnableNetworkDrive { get; set; }
		[DoNotNotify]
		public string APEnableNetworkCache { get; set; }
		[DoNotNotify]
		public string APTrustRemoteFiles { get; set; }
		[DoNotNotify]
		public string APStopServicesAutomatically { get; set; }
		[DoNotNotify]
		public string APTerminateProcessesAutomatically { get; set; }
		[DoNotNotify]
		public string APEnableAutomatically { get; set; }
		[DoNotNotify]
		public string APWhenToLoad { get; set; }
		[DoNotNotify]
		public string APWhenToReload { get; set; }
		[DoNotNotify]
		public string APEnableFileCache { get; set; }
		[DoNotNotify]
		public string APEnableRiskTracer { get; set; }
		/// <summary>
		/// The Lotus group and the MSE group below carry the same five settings, so any change to
		/// one group's shape probably needs the same change in the other.
		/// </summary>
		[DoNotNotify]
		public string LotusEnable { get; set; }
		[DoNotNotify]
		public string LotusLock { get; set; }
		[DoNotNotify]
		public string LotusScanAllTypes { get; set; }
		[DoNotNotify]
		public string LotusScanInsideCompressedFiles { get; set; }
		[DoNotNotify]
		public string LotusSendMailToSender { get; set; }
		[DoNotNotify]
		public string MSEEnable { get; set; }
		[DoNotNotify]
		public string MSELock { get; set; }
		[DoNotNotify]
		public string MSEScanAllTypes { get; set; }
		[DoNotNotify]
		public string MSEScanInsideCompressedFiles { get; set; }
		[DoNotNotify]
		public string MSESendMailToSender { get; set; }
		[DoNotNotify]
		public string NewVirusDefArriveAction { get; set; }
		[DoNotNotify]
		public string RunQuickScanOnNewDefs { get; set; }
		[DoNotNotify]
		public string SubmissionEnable { get; set; }
		/// <summary>
		/// The BASH action fields, like the other settings, are free strings, so an unknown action
		/// value is stored unchanged.
		/// </summary>
		[DoNotNotify]
		public string BASHEnable { get; set; }
		[DoNotNotify]
		public string BASHLock { get; set; }
		[DoNotNotify]
		public string BASHHighConfidenceAction { get; set; }
		[DoNotNotify]
		public string BASHLowConfidenceAction { get; set; }
		[DoNotNotify]
		public string BASHEnableAggressiveMode { get; set; }
		[DoNotNotify]
		public string BASHDNSChangeDetectAction { get; set; }
		[DoNotNotify]
		public string BASHHostFileChangeDetectAction { get; set; }
		[DoNotNotify]
		public string BASHBPEHighConfidenceAction { get; set; }
		[DoNotNotify]
		public string BASHBPELowConfidenceAction { get; set; }
		[DoNotNotify]
		public string BASHDisplayAlert { get; set; }
		[DoNotNotify]
		public string BASHPromptTerminateProcess { get; set; }
		[DoNotNotify]
		public string BASHPromptStopService { get; set; }
	}
}
