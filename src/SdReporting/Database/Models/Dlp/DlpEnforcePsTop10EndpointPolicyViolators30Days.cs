/*
 * Stores a domain username with its incident count as a Realm row. Create on the Cache class
 * copies both values into a new unmanaged object. The object's properties switch on IsManaged
 * between private fields and the realm. The nested helper creates instances of the type and copies
 * its fields into the realm when it is added.
 */
using PropertyChanged;
using Realms;
using Realms.Weaving;

namespace Diag.Database.Models.Dlp
{
	public sealed class DlpEnforcePsTop10EndpointPolicyViolators30DaysCache : IRealmObjectCache
	{
		public string DomainUsername { get; set; }
		public int NumIncident { get; set; }

		public RealmObject Create()
		{
			return new DlpEnforcePsTop10EndpointPolicyViolators30Days
			{
				DomainUsername = DomainUsername,
				NumIncident = NumIncident
			};
		}
	}

	/// <summary>
	/// Preserve keeps these members from being removed during linking.
	/// </summary>
	[Preserve(true, false)]
	[Woven(typeof(DlpEnforcePsTop10EndpointPolicyViolators30Days.RealmHelper))]
	public sealed class DlpEnforcePsTop10EndpointPolicyViolators30Days : RealmObject
	{
		private string domainUsername;
		private int numIncident;

		[DoNotNotify]
		[Preserve]
		[WovenProperty]
		public string DomainUsername
		{
			get
			{
				if (IsManaged)
				{
					return (string)GetValue("DomainUsername");
				}
				return domainUsername;
			}
			set
			{
				// Before the object is managed, the setter stores the value locally and notifies.
				// After that, SetValue writes under the name DomainUsername, which must match the
				// stored property name.
				if (!IsManaged)
				{
					domainUsername = value;
					RaisePropertyChanged("DomainUsername");
					return;
				}
				SetValue("DomainUsername", value);
			}
		}

		[DoNotNotify]
		[Preserve]
		[WovenProperty]
		public int NumIncident
		{
			get
			{
				if (IsManaged)
				{
					return (int)GetValue("NumIncident");
				}
				return numIncident;
			}
			set
			{
				if (!IsManaged)
				{
					numIncident = value;
					RaisePropertyChanged("NumIncident");
					return;
				}
				SetValue("NumIncident", value);
			}
		}

		[Preserve]
		public DlpEnforcePsTop10EndpointPolicyViolators30Days()
		{
		}

		private class RealmHelper : IRealmObjectHelper
		{
			public IRealmObjectBase CreateInstance()
			{
				return new DlpEnforcePsTop10EndpointPolicyViolators30Days();
			}

			public ManagedAccessor CreateAccessor()
			{
				return null;
			}

			[Preserve]
			public void CopyToRealm(IRealmObjectBase instance, bool update, bool skipDefaults)
			{
				DlpEnforcePsTop10EndpointPolicyViolators30Days typedInstance = (DlpEnforcePsTop10EndpointPolicyViolators30Days)instance;

				if (!skipDefaults || typedInstance.domainUsername != null)
				{
					typedInstance.DomainUsername = typedInstance.domainUsername;
				}

				// A zero count is skipped only when skipDefaults is set; otherwise even 0 is
				// written. For example, skipDefaults false with numIncident 0 stores 0.
				if (!skipDefaults || typedInstance.numIncident != 0)
				{
					typedInstance.NumIncident = typedInstance.numIncident;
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
