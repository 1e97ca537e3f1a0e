/*
 * Stores a file owner with its incident count as a Realm row. The Cache class's Create builds an
 * unmanaged realm object from its two values. That object keeps its values in private fields until
 * it is managed, and from then on reads and writes through the realm. Its nested helper lets the
 * woven runtime create instances and copy those fields in.
 */
using PropertyChanged;
using Realms;
using Realms.Weaving;

namespace Diag.Database.Models.Dlp
{
	public sealed class DlpEnforcePsTop10DiscoverPolicyViolatorsKnFileOwn30DaysCache : IRealmObjectCache
	{
		public string FileOwner { get; set; }
		public int NumIncident { get; set; }

		/// <summary>
		/// The new object is unmanaged, so each initializer assignment lands in a backing field and
		/// raises PropertyChanged.
		/// </summary>
		public RealmObject Create()
		{
			return new DlpEnforcePsTop10DiscoverPolicyViolatorsKnFileOwn30Days
			{
				FileOwner = FileOwner,
				NumIncident = NumIncident
			};
		}
	}

	[Preserve(true, false)]
	[Woven(typeof(DlpEnforcePsTop10DiscoverPolicyViolatorsKnFileOwn30Days.RealmHelper))]
	public sealed class DlpEnforcePsTop10DiscoverPolicyViolatorsKnFileOwn30Days : RealmObject
	{
		private string fileOwner;
		private int numIncident;

		[DoNotNotify]
		[Preserve]
		[WovenProperty]
		public string FileOwner
		{
			get
			{
				// Once the object is managed, the value comes from the realm by property name and
				// the private field is ignored.
				if (IsManaged)
				{
					return (string)GetValue("FileOwner");
				}
				return fileOwner;
			}
			set
			{
				if (!IsManaged)
				{
					fileOwner = value;
					RaisePropertyChanged("FileOwner");
					return;
				}
				SetValue("FileOwner", value);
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
		public DlpEnforcePsTop10DiscoverPolicyViolatorsKnFileOwn30Days()
		{
		}

		private class RealmHelper : IRealmObjectHelper
		{
			public IRealmObjectBase CreateInstance()
			{
				return new DlpEnforcePsTop10DiscoverPolicyViolatorsKnFileOwn30Days();
			}

			public ManagedAccessor CreateAccessor()
			{
				return null;
			}

			[Preserve]
			public void CopyToRealm(IRealmObjectBase instance, bool update, bool skipDefaults)
			{
				// Each assignment below has an effect only while the instance is managed, where
				// the setter pushes the unmanaged field through SetValue.
				DlpEnforcePsTop10DiscoverPolicyViolatorsKnFileOwn30Days typedInstance = (DlpEnforcePsTop10DiscoverPolicyViolatorsKnFileOwn30Days)instance;

				// With skipDefaults true, a null owner or a zero count is left unwritten; for
				// example, numIncident 0 is skipped and 7 is written.
				if (!skipDefaults || typedInstance.fileOwner != null)
				{
					typedInstance.FileOwner = typedInstance.fileOwner;
				}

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
