/*
 * Holds a plain, unpersisted copy of a service's values. Create turns it into a new WinService by
 * assigning each of the 24 properties to the property of the same name. The new object is
 * unmanaged, so each assignment goes to WinService's backing field and raises one PropertyChanged
 * per property. Values left at false, 0 or null here become defaults there, which CopyToRealm
 * skips when skipDefaults is set.
 */
using Realms;

namespace Diag.Database.Models.Win
{
	/// <summary>
	/// Implements IRealmObjectCache by way of Create, which returns the built object as a
	/// RealmObject.
	/// </summary>
	public sealed class WinServiceCache : IRealmObjectCache
	{
		public bool CanPauseAndContinue { get; set; }
		public bool CanShutdown { get; set; }
		public bool CanStop { get; set; }
		public string DisplayName { get; set; }
		public string ServiceName { get; set; }
		public string Status { get; set; }
		public string ServiceType { get; set; }
		public string ServiceTypeFlags { get; set; }
		public string ServiceTypeBasic { get; set; }
		public string FileId { get; set; }
		public string ServiceBinaryFile { get; set; }
		public string ServiceFile { get; set; }
		public string ServiceArg { get; set; }
		public bool IsNativePath { get; set; }
		public string StartMode { get; set; }
		public int TagId { get; set; }
        public string LogonAs { get; set; }
		public int ExitCode { get; set; }
		public int ExitCodeSpecific { get; set; }
		public long ProcessId { get; set; }
		public int ServiceFlag { get; set; }
		public string UsedBy { get; set; }
		public string DependOn { get; set; }
		public string LaunchProtected { get; set; }

		/// <summary>
		/// Each call returns a fresh WinService, so calling Create twice gives two separate objects
		/// with equal values. Later changes to this cache do not touch objects already created.
		/// </summary>
		public RealmObject Create() =>
		new WinService
        {
            CanPauseAndContinue = CanPauseAndContinue, CanShutdown= CanShutdown, CanStop = CanStop, DisplayName = DisplayName, ServiceName = ServiceName, Status = Status, 
	        ServiceType = ServiceType, ServiceTypeFlags = ServiceTypeFlags, ServiceTypeBasic = ServiceTypeBasic, FileId = FileId, ServiceBinaryFile = ServiceBinaryFile, 
	        ServiceFile = ServiceFile, ServiceArg = ServiceArg, IsNativePath = IsNativePath, StartMode = StartMode, TagId = TagId, LogonAs = LogonAs, 
	        ExitCode = ExitCode, ExitCodeSpecific = ExitCodeSpecific, ProcessId = ProcessId, ServiceFlag = ServiceFlag, UsedBy = UsedBy, DependOn = DependOn, LaunchProtected = LaunchProtected
        };
	}
}
