/*
 * Stores a sender with its incident count as a Realm row. Code fills the Cache class and calls
 * Create to get an unmanaged object, whose properties keep values in fields until the object joins
 * a realm. From then on the properties read and write the realm, and the nested helper does the
 * one-time copy of the fields into it.
 */
using PropertyChanged;
using Realms;
using Realms.Weaving;

namespace Diag.Database.Models.Dlp
{
	public sealed class DlpEnforcePsTop10NetworkPolicyViolators30DaysCache : IRealmObjectCache
	{
		public string Sender { get; set; }
		public int NumIncident { get; set; }

		public RealmObject Create()
		{
			return new DlpEnforcePsTop10NetworkPolicyViolators30Days
			{
				Sender = Sender,
				NumIncident = NumIncident
			};
		}
	}

	[Preserve(true, false)]
	[Woven(typeof(DlpEnforcePsTop10NetworkPolicyViolators30Days.RealmHelper))]
	public sealed class DlpEnforcePsTop10NetworkPolicyViolators30Days : RealmObject
	{
		/// <summary>
		/// Backing storage used only while the object is unmanaged.
		/// </summary>
		private string sender;
		private int numIncident;

		[DoNotNotify]
		[Preserve]
		[WovenProperty]
		public string Sender
		{
			get
			{
				// Managed reads go to the realm by the name Sender, so renaming the property also
				// requires changing this string.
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
		public DlpEnforcePsTop10NetworkPolicyViolators30Days()
		{
		}

		private class RealmHelper : IRealmObjectHelper
		{
			public IRealmObjectBase CreateInstance()
			{
				return new DlpEnforcePsTop10NetworkPolicyViolators30Days();
			}

			public ManagedAccessor CreateAccessor()
			{
				return null;
			}

			[Preserve]
			public void CopyToRealm(IRealmObjectBase instance, bool update, bool skipDefaults)
			{
				DlpEnforcePsTop10NetworkPolicyViolators30Days typedInstance = (DlpEnforcePsTop10NetworkPolicyViolators30Days)instance;

				// Copies the sender, then the count; with skipDefaults set, a null sender is left
				// out.
				if (!skipDefaults || typedInstance.sender != null)
				{
					typedInstance.Sender = typedInstance.sender;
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
