/*
 * Persists one Windows service record as a Realm object: three capability flags, names, status,
 * type strings, file and argument paths, start mode, logon account, exit codes, process id and
 * dependency text. Every property follows the same two-mode pattern. Unmanaged, it uses a private
 * field and raises PropertyChanged; managed, it uses the Realm's GetValue and SetValue. The nested
 * helper builds blank instances and, in CopyToRealm, pushes each field's value through its
 * property. With skipDefaults set, it skips false, zero and null values. No primary key is
 * exposed.
 */
using PropertyChanged;
using Realms;
using Realms.Weaving;

namespace Diag.Database.Models.Win
{
	[Preserve(AllMembers = true, Conditional = false)]
	[Woven(typeof(RealmHelper))]
	public sealed class WinService : RealmObject
	{
		/// <summary>
		/// These 24 fields carry values only before the object is managed. CopyToRealm reads them
		/// directly, because the property getters would return Realm data by then.
		/// </summary>
		private bool canPauseAndContinue;
		private bool canShutdown;
		private bool canStop;
		private string displayName;
		private string serviceName;
		private string status;
		private string serviceType;
		private string serviceTypeFlags;
		private string serviceTypeBasic;
		private string fileId;
		private string serviceBinaryFile;
		private string serviceFile;
		private string serviceArg;
		private bool isNativePath;
		private string startMode;
		private int tagId;
		private string logonAs;
		private int exitCode;
		private int exitCodeSpecific;
		private long processId;
		private int serviceFlag;
		private string usedBy;
		private string dependOn;
		private string launchProtected;

		[DoNotNotify]
		[Preserve]
		[WovenProperty]
		public bool CanPauseAndContinue
		{
			// Example: on a new WinService, setting CanStop = true stores true in canStop and
			// raises "CanStop". Once the object is managed, the same assignment goes to SetValue,
			// and canStop keeps its earlier value.
			get => IsManaged ? (bool)GetValue("CanPauseAndContinue") : canPauseAndContinue; set { if (!IsManaged) { canPauseAndContinue = value; RaisePropertyChanged("CanPauseAndContinue"); } else { SetValue("CanPauseAndContinue", value); } }
		}

		[DoNotNotify]
		[Preserve]
		[WovenProperty]
		public bool CanShutdown
		{
			get => IsManaged ? (bool)GetValue("CanShutdown") : canShutdown; set { if (!IsManaged) { canShutdown = value; RaisePropertyChanged("CanShutdown"); } else { SetValue("CanShutdown", value); } }
		}

		[DoNotNotify]
		[Preserve]
		[WovenProperty]
		public bool CanStop
		{
			get => IsManaged ? (bool)GetValue("CanStop") : canStop; set { if (!IsManaged) { canStop = value; RaisePropertyChanged("CanStop"); } else { SetValue("CanStop", value); } }
		}

		[DoNotNotify]
		[Preserve]
		[WovenProperty]
		public string DisplayName
		{
			get => IsManaged ? (string)GetValue("DisplayName") : displayName; set { if (!IsManaged) { displayName = value; RaisePropertyChanged("DisplayName"); } else { SetValue("DisplayName", value); } }
		}

		/// <summary>
		/// SERVICE NAME
		/// </summary>
		[DoNotNotify]
		[Preserve]
		[WovenProperty]
		[Indexed]
		public string ServiceName
		{
			// [Indexed] makes Realm keep an index on this column, so lookups filtered by
			// ServiceName avoid a full scan. ServiceTypeBasic and ProcessId are indexed the same
			// way.
			get => IsManaged ? (string)GetValue("ServiceName") : serviceName; set { if (!IsManaged) { serviceName = value; RaisePropertyChanged("ServiceName"); } else { SetValue("ServiceName", value); } }
		}

		[DoNotNotify]
		[Preserve]
		[WovenProperty]
		public string Status
		{
			get => IsManaged ? (string)GetValue("Status") : status; set { if (!IsManaged) { status = value; RaisePropertyChanged("Status"); } else { SetValue("Status", value); } }
		}

		[DoNotNotify]
		[Preserve]
		[WovenProperty]
		public string ServiceType
		{
			get => IsManaged ? (string)GetValue("ServiceType") : serviceType; set { if (!IsManaged) { serviceType = value; RaisePropertyChanged("ServiceType"); } else { SetValue("ServiceType", value); } }
		}

		[DoNotNotify]
		[Preserve]
		[WovenProperty]
		public string ServiceTypeFlags
		{
			get => IsManaged ? (string)GetValue("ServiceTypeFlags") : serviceTypeFlags; set { if (!IsManaged) { serviceTypeFlags = value; RaisePropertyChanged("ServiceTypeFlags"); } else { SetValue("ServiceTypeFlags", value); } }
		}

		[DoNotNotify]
		[Preserve]
		[WovenProperty]
		[Indexed]
		public string ServiceTypeBasic
		{
			get => IsManaged ? (string)GetValue("ServiceTypeBasic") : serviceTypeBasic; set { if (!IsManaged) { serviceTypeBasic = value; RaisePropertyChanged("ServiceTypeBasic"); } else { SetValue("ServiceTypeBasic", value); } }
		}

		[DoNotNotify]
		[Preserve]
		[WovenProperty]
		public string FileId
		{
			get => IsManaged ? (string)GetValue("FileId") : fileId; set { if (!IsManaged) { fileId = value; RaisePropertyChanged("FileId"); } else { SetValue("FileId", value); } }
		}

		[DoNotNotify]
		[Preserve]
		[WovenProperty]
		public string ServiceBinaryFile
		{
			get => IsManaged ? (string)GetValue("ServiceBinaryFile") : serviceBinaryFile; set { if (!IsManaged) { serviceBinaryFile = value; RaisePropertyChanged("ServiceBinaryFile"); } else { SetValue("ServiceBinaryFile", value); } }
		}

		[DoNotNotify]
		[Preserve]
		[WovenProperty]
		public string ServiceFile
		{
			get => IsManaged ? (string)GetValue("ServiceFile") : serviceFile; set { if (!IsManaged) { serviceFile = value; RaisePropertyChanged("ServiceFile"); } else { SetValue("ServiceFile", value); } }
		}

		[DoNotNotify]
		[Preserve]
		[WovenProperty]
		public string ServiceArg
		{
			get => IsManaged ? (string)GetValue("ServiceArg") : serviceArg; set { if (!IsManaged) { serviceArg = value; RaisePropertyChanged("ServiceArg"); } else { SetValue("ServiceArg", value); } }
		}

		[DoNotNotify]
		[Preserve]
		[WovenProperty]
		public bool IsNativePath
		{
			get => IsManaged ? (bool)GetValue("IsNativePath") : isNativePath; set { if (!IsManaged) { isNativePath = value; RaisePropertyChanged("IsNativePath"); } else { SetValue("IsNativePath", value); } }
		}

		[DoNotNotify]
		[Preserve]
		[WovenProperty]
		public string StartMode
		{
			get => IsManaged ? (string)GetValue("StartMode") : startMode; set { if (!IsManaged) { startMode = value; RaisePropertyChanged("StartMode"); } else { SetValue("StartMode", value); } }
		}

		[DoNotNotify]
		[Preserve]
		[WovenProperty]
		public int TagId
		{
			// In CopyToRealm, a TagId of 0 counts as unset. With skipDefaults, a real tag of 0 is
			// not written.
			get => IsManaged ? (int)GetValue("TagId") : tagId; set { if (!IsManaged) { tagId = value; RaisePropertyChanged("TagId"); } else { SetValue("TagId", value); } }
		}
		
		[DoNotNotify]
		[Preserve]
		[WovenProperty]
		public string LogonAs
		{
			get => IsManaged ? (string)GetValue("LogonAs") : logonAs; set { if (!IsManaged) { logonAs = value; RaisePropertyChanged("LogonAs"); } else { SetValue("LogonAs", value); } }
		}

		[DoNotNotify]
		[Preserve]
		[WovenProperty]
		public int ExitCode
		{
			// Like TagId, an exit code of 0 is skipped by CopyToRealm when skipDefaults is set, so
			// the column keeps whatever value it already had.
			get => IsManaged ? (int)GetValue("ExitCode") : exitCode; set { if (!IsManaged) { exitCode = value; RaisePropertyChanged("ExitCode"); } else { SetValue("ExitCode", value); } }
		}

		[DoNotNotify]
		[Preserve]
		[WovenProperty]
		public int ExitCodeSpecific
		{
			get => IsManaged ? (int)GetValue("ExitCodeSpecific") : exitCodeSpecific; set { if (!IsManaged) { exitCodeSpecific = value; RaisePropertyChanged("ExitCodeSpecific"); } else { SetValue("ExitCodeSpecific", value); } }
		}

		[DoNotNotify]
		[Preserve]
		[WovenProperty]
		[Indexed]
		public long ProcessId
		{
			// This is a long rather than an int, so the getter casts GetValue to long, and
			// CopyToRealm compares it against 0L.
			get => IsManaged ? (long)GetValue("ProcessId") : processId; set { if (!IsManaged) { processId = value; RaisePropertyChanged("ProcessId"); } else { SetValue("ProcessId", value); } }
		}

		[DoNotNotify]
		[Preserve]
		[WovenProperty]
		public int ServiceFlag
		{
			get => IsManaged ? (int)GetValue("ServiceFlag") : serviceFlag; set { if (!IsManaged) { serviceFlag = value; RaisePropertyChanged("ServiceFlag"); } else { SetValue("ServiceFlag", value); } }
		}
		[DoNotNotify]
		[Preserve]
		[WovenProperty]
		public string UsedBy
		{
			get => IsManaged ? (string)GetValue("UsedBy") : usedBy; set { if (!IsManaged) { usedBy = value; RaisePropertyChanged("UsedBy"); } else { SetValue("UsedBy", value); } }
		}


		[DoNotNotify]
		[Preserve]
		[WovenProperty]
		public string DependOn
		{
			get => IsManaged ? (string)GetValue("DependOn") : dependOn; set { if (!IsManaged) { dependOn = value; RaisePropertyChanged("DependOn"); } else { SetValue("DependOn", value); } }
		}

		[DoNotNotify]
		[Preserve]
		[WovenProperty]
		public string LaunchProtected
		{
			get => IsManaged ? (string)GetValue("LaunchProtected") : launchProtected; set { if (!IsManaged) { launchProtected = value; RaisePropertyChanged("LaunchProtected"); } else { SetValue("LaunchProtected", value); } }
		}

		/// <summary>
		/// The parameterless constructor is needed by the helper's CreateInstance and by
		/// WinServiceCache.Create. It leaves every field at false, null or 0.
		/// </summary>
		[Preserve]
		public WinService()
		{
		}

		/// <summary>
		/// Realm uses this helper through the [Woven] attribute to instantiate WinService and to
		/// copy its unmanaged state in.
		/// </summary>
		private class RealmHelper : IRealmObjectHelper
		{
			[Preserve]
			public RealmHelper()
			{
			}

			/// <summary>
			/// Returns an unmanaged instance with all defaults.
			/// </summary>
			public IRealmObjectBase CreateInstance() => new WinService();

			public ManagedAccessor CreateAccessor() => null;

			[Preserve]
			public void CopyToRealm(IRealmObjectBase instance, bool update, bool skipDefaults)
			{
				// Each line below follows one rule: write the field through its property unless
				// skipDefaults is set and the field holds its type's default.
				var service = (WinService)instance;
				// Booleans are skipped only when false. With skipDefaults true and
				// canPauseAndContinue false, CanPauseAndContinue is not assigned; when true, it
				// is.
				if (!skipDefaults || service.canPauseAndContinue) { service.CanPauseAndContinue = service.canPauseAndContinue; }
				if (!skipDefaults || service.canShutdown) { service.CanShutdown = service.canShutdown; }
				if (!skipDefaults || service.canStop) { service.CanStop = service.canStop; }
				// Strings are skipped only when null. An empty string counts as set and is
				// written.
				if (!skipDefaults || service.displayName != null) { service.DisplayName = service.displayName; }
				if (!skipDefaults || service.serviceName != null) { service.ServiceName = service.serviceName; }
				if (!skipDefaults || service.status != null) { service.Status = service.status; }
				if (!skipDefaults || service.serviceType != null) { service.ServiceType = service.serviceType; }
				if (!skipDefaults || service.serviceTypeFlags != null) { service.ServiceTypeFlags = service.serviceTypeFlags; }
				if (!skipDefaults || service.serviceTypeBasic != null) { service.ServiceTypeBasic = service.serviceTypeBasic; }
				if (!skipDefaults || service.fileId != null) { service.FileId = service.fileId; }
				if (!skipDefaults || service.serviceBinaryFile != null) { service.ServiceBinaryFile = service.serviceBinaryFile; }
				if (!skipDefaults || service.serviceFile != null) { service.ServiceFile = service.serviceFile; }
				if (!skipDefaults || service.serviceArg != null) { service.ServiceArg = service.serviceArg; }
				// As with the other flags, a false isNativePath is skipped under skipDefaults.
				if (!skipDefaults || service.isNativePath) { service.IsNativePath = service.isNativePath; }
				if (!skipDefaults || service.startMode != null) { service.StartMode = service.startMode; }
				if (!skipDefaults || service.tagId != 0) { service.TagId = service.tagId; }
				if (!skipDefaults || service.logonAs != null) { service.LogonAs = service.logonAs; }
				if (!skipDefaults || service.exitCode != 0) { service.ExitCode = service.exitCode; }
				if (!skipDefaults || service.exitCodeSpecific != 0) { service.ExitCodeSpecific = service.exitCodeSpecific; }
				// Example: with processId 0 and skipDefaults true, ProcessId is left untouched.
				// With processId 4321, SetValue stores 4321.
				if (!skipDefaults || service.processId != 0L) { service.ProcessId = service.processId; }
				if (!skipDefaults || service.serviceFlag != 0) { service.ServiceFlag = service.serviceFlag; }
				if (!skipDefaults || service.usedBy != null) { service.UsedBy = service.usedBy; }
				if (!skipDefaults || service.dependOn != null) { service.DependOn = service.dependOn; }
				if (!skipDefaults || service.launchProtected != null) { service.LaunchProtected = service.launchProtected; }
			}

			[Preserve]
			public bool TryGetPrimaryKeyValue(IRealmObjectBase instance, out RealmValue value)
			{
				// Reporting false tells the caller that WinService has no primary key to match on.
				value = RealmValue.Null;
				return false;
			}
		}
	}
}
