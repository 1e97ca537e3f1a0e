/*
 * Stores a monitor name and host with their incident count as a Realm row. The Cache class
 * collects the three values, and Create returns an unmanaged object. Until that object is managed,
 * its properties use private fields and raise PropertyChanged; afterwards they read and write the
 * realm by name. The nested helper gives the woven runtime a way to create instances and to copy
 * the fields in when the object is added.
 */
using PropertyChanged;
using Realms;
using Realms.Weaving;

namespace Diag.Database.Models.Dlp
{
	/// <summary>
	/// A plain holder with no realm link; it becomes a realm object only through Create.
	/// </summary>
	public sealed class DlpEnforcePsTotalIncidentsByDetectionServerCache : IRealmObjectCache
	{
		public string MonitorName { get; set; }
		public string Host { get; set; }
		public int NumIncidents { get; set; }

		public RealmObject Create()
		{
			return new DlpEnforcePsTotalIncidentsByDetectionServer
			{
				MonitorName = MonitorName,
				Host = Host,
				NumIncidents = NumIncidents
			};
		}
	}

	[Preserve(true, false)]
	[Woven(typeof(DlpEnforcePsTotalIncidentsByDetectionServer.RealmHelper))]
	public sealed class DlpEnforcePsTotalIncidentsByDetectionServer : RealmObject
	{
		private string monitorName;
		private string host;
		private int numIncidents;

		[DoNotNotify]
		[Preserve]
		[WovenProperty]
		public string MonitorName
		{
			get
			{
				// The private field is read only when the object is unmanaged; a managed read
				// always comes from the realm.
				if (IsManaged)
				{
					return (string)GetValue("MonitorName");
				}
				return monitorName;
			}
			set
			{
				if (!IsManaged)
				{
					monitorName = value;
					RaisePropertyChanged("MonitorName");
					return;
				}
				SetValue("MonitorName", value);
			}
		}

		[DoNotNotify]
		[Preserve]
		[WovenProperty]
		public string Host
		{
			get
			{
				if (IsManaged)
				{
					return (string)GetValue("Host");
				}
				return host;
			}
			set
			{
				if (!IsManaged)
				{
					host = value;
					RaisePropertyChanged("Host");
					return;
				}
				SetValue("Host", value);
			}
		}

		[DoNotNotify]
		[Preserve]
		[WovenProperty]
		public int NumIncidents
		{
			get
			{
				if (IsManaged)
				{
					return (int)GetValue("NumIncidents");
				}
				return numIncidents;
			}
			set
			{
				if (!IsManaged)
				{
					numIncidents = value;
					RaisePropertyChanged("NumIncidents");
					return;
				}
				SetValue("NumIncidents", value);
			}
		}

		[Preserve]
		public DlpEnforcePsTotalIncidentsByDetectionServer()
		{
		}

		private class RealmHelper : IRealmObjectHelper
		{
			public IRealmObjectBase CreateInstance()
			{
				return new DlpEnforcePsTotalIncidentsByDetectionServer();
			}

			public ManagedAccessor CreateAccessor()
			{
				return null;
			}

			[Preserve]
			public void CopyToRealm(IRealmObjectBase instance, bool update, bool skipDefaults)
			{
				// These assignments copy anything only when the instance is managed, where the
				// setter uses SetValue. On an unmanaged instance they would just reassign each
				// field to itself.
				DlpEnforcePsTotalIncidentsByDetectionServer typedInstance = (DlpEnforcePsTotalIncidentsByDetectionServer)instance;

				if (!skipDefaults || typedInstance.monitorName != null)
				{
					typedInstance.MonitorName = typedInstance.monitorName;
				}

				// For example, with skipDefaults set and host null, the realm keeps its default
				// host.
				if (!skipDefaults || typedInstance.host != null)
				{
					typedInstance.Host = typedInstance.host;
				}

				if (!skipDefaults || typedInstance.numIncidents != 0)
				{
					typedInstance.NumIncidents = typedInstance.numIncidents;
				}
			}

			[Preserve]
			public bool TryGetPrimaryKeyValue(IRealmObjectBase instance, out RealmValue value)
			{
				value = RealmValue.Null;
				return false;
			}

			[Preserve]
			public RealmHelper()
			{
			}
		}
	}
}
