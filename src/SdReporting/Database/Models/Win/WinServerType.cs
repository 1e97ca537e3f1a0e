/*
 * Stores a server-type string and its description as a Realm object. While the object is
 * unmanaged, each property reads and writes a private backing field and raises a change
 * notification itself. Once IsManaged is true, the same property reads and writes the Realm
 * through GetValue and SetValue. The nested helper creates blank instances, and in CopyToRealm it
 * replays the backing-field values through the properties. It also reports that the type has no
 * primary key.
 */
using PropertyChanged;
using Realms;
using Realms.Weaving;

namespace Diag.Database.Models.Win
{
	[Preserve(AllMembers = true, Conditional = false)]
	[Woven(typeof(RealmHelper))]
	public sealed partial class WinServerType : RealmObject
	{
		/// <summary>
		/// Holds the value only while the object is unmanaged; after that the getter ignores it, so
		/// it can go stale.
		/// </summary>
		private string svType;
		private string description;

		/// <summary>
		/// Gets or sets the type of the sv.
		/// </summary>
		/// <value>The type of the sv.</value>
		[DoNotNotify]
		[Preserve]
		[WovenProperty]
		public string SvType
		{
			get => IsManaged ? (string)GetValue("SvType") : svType;
            set
            {
                // The setter raises the notification itself in the unmanaged branch only;
                // [DoNotNotify] keeps the property-change weaver from adding a second one.
                if (!IsManaged)
                {
                    svType = value;
                    RaisePropertyChanged("SvType");
                }
                else
                {
					SetValue("SvType", value);
				}
            }
		}

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		/// <value>The description.</value>
		[DoNotNotify, Preserve]
		[WovenProperty]
		public string Description
		{
			get => IsManaged ? (string)GetValue("Description") : description;
            set
            {
                if (!IsManaged)
                {
                    description = value;
                    RaisePropertyChanged("Description");
                }
                else
                {
					SetValue("Description", value);
				}
            }
		}

		[Preserve]
		public WinServerType()
		{
		}

		private class RealmHelper : IRealmObjectHelper
		{
			[Preserve]
			public RealmHelper()
			{
			}

			public IRealmObjectBase CreateInstance() => new WinServerType();

			public ManagedAccessor CreateAccessor() => null;

			[Preserve]
			public void CopyToRealm(IRealmObjectBase instance, bool update, bool skipDefaults)
			{
				var serverType = (WinServerType)instance;
				// The code reads the private field rather than the property, because the property
				// getter would read the Realm once the object is managed. With skipDefaults set, a
				// null field is not written at all.
				if (!skipDefaults || serverType.svType != null)
				{
					serverType.SvType = serverType.svType;
				}
				if (!skipDefaults || serverType.description != null)
				{
					serverType.Description = serverType.description;
				}
			}

			[Preserve]
			public bool TryGetPrimaryKeyValue(IRealmObjectBase instance, out RealmValue value)
			{
				// There is no key to report, so the method returns false with a null value.
				value = RealmValue.Null;
				return false;
			}
		}
	}
}
