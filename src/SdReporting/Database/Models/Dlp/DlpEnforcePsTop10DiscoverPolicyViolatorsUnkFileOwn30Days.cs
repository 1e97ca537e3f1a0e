/*
 * Stores a discover content root path with its incident count as a Realm row. Values set before
 * the object is added to a realm sit in private fields and raise PropertyChanged; afterwards the
 * properties go straight to the realm. The Cache class is a plain holder whose Create returns a
 * fresh unmanaged instance. The nested helper supplies new instances and the copy-in step for the
 * woven runtime.
 */
using PropertyChanged;
using Realms;
using Realms.Weaving;

namespace Diag.Database.Models.Dlp
{
	public sealed class DlpEnforcePsTop10DiscoverPolicyViolatorsUnkFileOwn30DaysCache : IRealmObjectCache
	{
		public string DiscoverContentRootPath { get; set; }
		public int NumIncident { get; set; }

		public RealmObject Create()
		{
			return new DlpEnforcePsTop10DiscoverPolicyViolatorsUnkFileOwn30Days
			{
				DiscoverContentRootPath = DiscoverContentRootPath,
				NumIncident = NumIncident
			};
		}
	}

	[Preserve(true, false)]
	[Woven(typeof(DlpEnforcePsTop10DiscoverPolicyViolatorsUnkFileOwn30Days.RealmHelper))]
	public sealed class DlpEnforcePsTop10DiscoverPolicyViolatorsUnkFileOwn30Days : RealmObject
	{
		private string discoverContentRootPath;
		private int numIncident;

		/// <summary>
		/// DoNotNotify keeps the PropertyChanged weaver from adding its own notification, since the
		/// unmanaged setter raises it by hand.
		/// </summary>
		[DoNotNotify]
		[Preserve]
		[WovenProperty]
		public string DiscoverContentRootPath
		{
			get
			{
				if (IsManaged)
				{
					return (string)GetValue("DiscoverContentRootPath");
				}
				return discoverContentRootPath;
			}
			set
			{
				// An unmanaged object only updates its field; a managed one writes to the realm,
				// which requires an open write transaction.
				if (!IsManaged)
				{
					discoverContentRootPath = value;
					RaisePropertyChanged("DiscoverContentRootPath");
					return;
				}
				SetValue("DiscoverContentRootPath", value);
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
		public DlpEnforcePsTop10DiscoverPolicyViolatorsUnkFileOwn30Days()
		{
		}

		private class RealmHelper : IRealmObjectHelper
		{
			public IRealmObjectBase CreateInstance()
			{
				return new DlpEnforcePsTop10DiscoverPolicyViolatorsUnkFileOwn30Days();
			}

			public ManagedAccessor CreateAccessor()
			{
				return null;
			}

			[Preserve]
			public void CopyToRealm(IRealmObjectBase instance, bool update, bool skipDefaults)
			{
				DlpEnforcePsTop10DiscoverPolicyViolatorsUnkFileOwn30Days typedInstance = (DlpEnforcePsTop10DiscoverPolicyViolatorsUnkFileOwn30Days)instance;

				// The path is copied unless skipDefaults is set and the path is still null; in
				// that case the realm keeps its default.
				if (!skipDefaults || typedInstance.discoverContentRootPath != null)
				{
					typedInstance.DiscoverContentRootPath = typedInstance.discoverContentRootPath;
				}

				if (!skipDefaults || typedInstance.numIncident != 0)
				{
					typedInstance.NumIncident = typedInstance.numIncident;
				}
			}

			[Preserve]
			public bool TryGetPrimaryKeyValue(IRealmObjectBase instance, out RealmValue value)
			{
				// Reports that this type has no primary key value.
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
