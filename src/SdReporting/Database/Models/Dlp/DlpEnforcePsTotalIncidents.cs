/*
 * Stores a single total incident count as a Realm row. Create on the Cache class returns an
 * unmanaged object that holds the count in a field. The property switches to the realm once the
 * object is managed, and the nested helper copies the field in when the object is added.
 */
using PropertyChanged;
using Realms;
using Realms.Weaving;

namespace Diag.Database.Models.Dlp
{
	public sealed class DlpEnforcePsTotalIncidentsCache : IRealmObjectCache
	{
		public int TotalIncidents { get; set; }

		public RealmObject Create()
		{
			return new DlpEnforcePsTotalIncidents
			{
				TotalIncidents = TotalIncidents
			};
		}
	}

	[Preserve(true, false)]
	[Woven(typeof(DlpEnforcePsTotalIncidents.RealmHelper))]
	public sealed class DlpEnforcePsTotalIncidents : RealmObject
	{
		private int totalIncidents;

		[DoNotNotify]
		[Preserve]
		[WovenProperty]
		public int TotalIncidents
		{
			get
			{
				if (IsManaged)
				{
					return (int)GetValue("TotalIncidents");
				}
				return totalIncidents;
			}
			set
			{
				if (!IsManaged)
				{
					totalIncidents = value;
					RaisePropertyChanged("TotalIncidents");
					return;
				}
				SetValue("TotalIncidents", value);
			}
		}

		[Preserve]
		public DlpEnforcePsTotalIncidents()
		{
		}

		private class RealmHelper : IRealmObjectHelper
		{
			public IRealmObjectBase CreateInstance()
			{
				return new DlpEnforcePsTotalIncidents();
			}

			public ManagedAccessor CreateAccessor()
			{
				return null;
			}

			[Preserve]
			public void CopyToRealm(IRealmObjectBase instance, bool update, bool skipDefaults)
			{
				DlpEnforcePsTotalIncidents typedInstance = (DlpEnforcePsTotalIncidents)instance;

				// With skipDefaults set, a total of 0 is not written; any nonzero total, such as
				// 42, is written.
				if (!skipDefaults || typedInstance.totalIncidents != 0)
				{
					typedInstance.TotalIncidents = typedInstance.totalIncidents;
				}
			}

			[Preserve]
			public bool TryGetPrimaryKeyValue(IRealmObjectBase instance, out RealmValue value)
			{
				// The type has no primary key value to report.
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
