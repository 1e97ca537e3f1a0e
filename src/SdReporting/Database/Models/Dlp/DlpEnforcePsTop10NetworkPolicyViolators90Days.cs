/*
 * Stores a sender with its incident count as a Realm row, in the same shape as the 30-day sender
 * type. Create on the Cache class returns an unmanaged object filled from its properties. Setters
 * on that object write fields and raise PropertyChanged until it is managed, after which both
 * properties go through the realm. The nested helper handles creating instances and copying the
 * fields in.
 */
using PropertyChanged;
using Realms;
using Realms.Weaving;

namespace Diag.Database.Models.Dlp
{
	public sealed class DlpEnforcePsTop10NetworkPolicyViolators90DaysCache : IRealmObjectCache
	{
		public string Sender { get; set; }
		public int NumIncident { get; set; }

		/// <summary>
		/// Each call returns a new, separate object, so calling it twice yields two rows if both
		/// are added.
		/// </summary>
		public RealmObject Create()
		{
			return new DlpEnforcePsTop10NetworkPolicyViolators90Days
			{
				Sender = Sender,
				NumIncident = NumIncident
			};
		}
	}

	[Preserve(true, false)]
	[Woven(typeof(DlpEnforcePsTop10NetworkPolicyViolators90Days.RealmHelper))]
	public sealed class DlpEnforcePsTop10NetworkPolicyViolators90Days : RealmObject
	{
		private string sender;
		private int numIncident;

		[DoNotNotify]
		[Preserve]
		[WovenProperty]
		public string Sender
		{
			get
			{
				if (IsManaged)
				{
					return (string)GetValue("Sender");
				}
				return sender;
			}
			set
			{
				if (!IsManaged)
				{
					sender = value;
					RaisePropertyChanged("Sender");
					return;
				}
				SetValue("Sender", value);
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
					// Managed reads take the count from the realm, not from numIncident.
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
		public DlpEnforcePsTop10NetworkPolicyViolators90Days()
		{
		}

		private class RealmHelper : IRealmObjectHelper
		{
			public IRealmObjectBase CreateInstance()
			{
				return new DlpEnforcePsTop10NetworkPolicyViolators90Days();
			}

			public ManagedAccessor CreateAccessor()
			{
				return null;
			}

			[Preserve]
			public void CopyToRealm(IRealmObjectBase instance, bool update, bool skipDefaults)
			{
				DlpEnforcePsTop10NetworkPolicyViolators90Days typedInstance = (DlpEnforcePsTop10NetworkPolicyViolators90Days)instance;

				if (!skipDefaults || typedInstance.sender != null)
				{
					typedInstance.Sender = typedInstance.sender;
				}

				// With skipDefaults set, a count of 0 is not copied, while a count of 12 would be.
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
