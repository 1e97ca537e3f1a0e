/*
 * Stores one row per monitor, host and policy, with its incident count, in a Realm database. The
 * Cache class gathers the four values, and Create returns an unmanaged object that holds them in
 * private fields. Each property reads and writes those fields until the object is managed, then
 * goes to the realm by name. The nested helper lets the woven runtime create instances and, when
 * the object is added, copy each field in, optionally skipping nulls and zero.
 */
using PropertyChanged;
using Realms;
using Realms.Weaving;

namespace Diag.Database.Models.Dlp
{
	public sealed class DlpEnforcePsTop10PoliciesViolatedByDetectionServer30DaysCache : IRealmObjectCache
	{
		public string MonitorName { get; set; }
		public string HostName { get; set; }
		public string PolicyName { get; set; }
		public int NumIncidents { get; set; }

		/// <summary>
		/// The initializer sets all four properties on an unmanaged object, so each assignment
		/// raises PropertyChanged once.
		/// </summary>
		public RealmObject Create()
		{
			return new DlpEnforcePsTop10PoliciesViolatedByDetectionServer30Days
			{
				MonitorName = MonitorName,
				HostName = HostName,
				PolicyName = PolicyName,
				NumIncidents = NumIncidents
			};
		}
	}

	[Preserve(true, false)]
	[Woven(typeof(DlpEnforcePsTop10PoliciesViolatedByDetectionServer30Days.RealmHelper))]
	public sealed class DlpEnforcePsTop10PoliciesViolatedByDetectionServer30Days : RealmObject
	{
		/// <summary>
		/// These fields are read by the properties only while the object is unmanaged, and by
		/// CopyToRealm when it is added.
		/// </summary>
		private string monitorName;
		private string hostName;
		private string policyName;
		private int numIncidents;

		[DoNotNotify]
		[Preserve]
		[WovenProperty]
		public string MonitorName
		{
			get
			{
				if (IsManaged)
				{
					return (string)GetValue("MonitorName");
				}
				return monitorName;
			}
			set
			{
				// An unmanaged set changes only the field and notifies; a managed set goes to the
				// realm under the name MonitorName.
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
		public string HostName
		{
			get
			{
				if (IsManaged)
				{
					return (string)GetValue("HostName");
				}
				return hostName;
			}
			set
			{
				if (!IsManaged)
				{
					hostName = value;
					RaisePropertyChanged("HostName");
					return;
				}
				SetValue("HostName", value);
			}
		}

		[DoNotNotify]
		[Preserve]
		[WovenProperty]
		public string PolicyName
		{
			get
			{
				if (IsManaged)
				{
					return (string)GetValue("PolicyName");
				}
				return policyName;
			}
			set
			{
				if (!IsManaged)
				{
					policyName = value;
					RaisePropertyChanged("PolicyName");
					return;
				}
				SetValue("PolicyName", value);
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
		public DlpEnforcePsTop10PoliciesViolatedByDetectionServer30Days()
		{
		}

		private class RealmHelper : IRealmObjectHelper
		{
			public IRealmObjectBase CreateInstance()
			{
				return new DlpEnforcePsTop10PoliciesViolatedByDetectionServer30Days();
			}

			public ManagedAccessor CreateAccessor()
			{
				return null;
			}

			[Preserve]
			public void CopyToRealm(IRealmObjectBase instance, bool update, bool skipDefaults)
			{
				// The explicit cast throws InvalidCastException if the instance is of another
				// type.
				DlpEnforcePsTop10PoliciesViolatedByDetectionServer30Days typedInstance = (DlpEnforcePsTop10PoliciesViolatedByDetectionServer30Days)instance;

				// Fields are copied in declaration order, and with skipDefaults set any null
				// string or a zero count is left out. For example, with monitor and policy set,
				// host null and 3 incidents, host is skipped and the other three are written.
				if (!skipDefaults || typedInstance.monitorName != null)
				{
					typedInstance.MonitorName = typedInstance.monitorName;
				}

				if (!skipDefaults || typedInstance.hostName != null)
				{
					typedInstance.HostName = typedInstance.hostName;
				}

				if (!skipDefaults || typedInstance.policyName != null)
				{
					typedInstance.PolicyName = typedInstance.policyName;
				}

				if (!skipDefaults || typedInstance.numIncidents != 0)
				{
					typedInstance.NumIncidents = typedInstance.numIncidents;
				}
			}

			[Preserve]
			public bool TryGetPrimaryKeyValue(IRealmObjectBase instance, out RealmValue value)
			{
				// No primary key value is reported, so rows are not identified by any of these
				// fields.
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
