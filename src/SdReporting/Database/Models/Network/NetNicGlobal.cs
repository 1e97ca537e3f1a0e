/*
 * Holds machine-wide network settings such as host name, domain, DHCP scope, node type and
 * availability flags as a Realm object. Every property branches on IsManaged. Before the object is
 * added to a Realm, values live in private fields and each set raises PropertyChanged. Afterwards,
 * reads and writes go to Realm through GetValue and SetValue by property name.
 */
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.Network
{
	/// <summary>
	/// Record of machine-wide settings, with the same managed/unmanaged split as NetNic. It has no
	/// [PrimaryKey], so Realm cannot update an existing record by key, and each added instance
	/// becomes a separate record.
	/// </summary>
	[Realms.Preserve(AllMembers = true, Conditional = false)]
	public sealed class NetNicGlobal : RealmObject
	{
		/// <summary>
		/// These backing fields are used only while IsManaged is false; once the object is managed,
		/// the getters and setters bypass them and use Realm.
		/// </summary>
		private string dhcpScopeName;
		private string domainName;
		private string hostName;
		private string nodeType;
		/// <summary>
		/// In the unmanaged state the four flags read as false until they are set.
		/// </summary>
		private bool isWinsProxyEnabled;
		private bool isNetworkAvailable;
		private bool isAnyIpV4Available;
		private bool isAnyIpV6Available;

		[DoNotNotify]
		public string DhcpScopeName
		{
			// GetValue returns object, so the cast must match the stored type. nameof makes the
			// lookup key the property name, so renaming a property also changes which stored value
			// it reads and writes.
			get => IsManaged ? (string) GetValue(nameof(DhcpScopeName)) : dhcpScopeName;
			set
			{
				// Raises PropertyChanged on every unmanaged set. [DoNotNotify] above stops Fody
				// from adding a second notification.
				if (!IsManaged)
				{
					dhcpScopeName = value;
					RaisePropertyChanged(nameof(DhcpScopeName));
				}
				else
					SetValue(nameof(DhcpScopeName), value);
			}
		}

		[DoNotNotify]
		public string DomainName
		{
			get => IsManaged ? (string) GetValue(nameof(DomainName)) : domainName;
			set
			{
				if (!IsManaged)
				{
					domainName = value;
					RaisePropertyChanged(nameof(DomainName));
				}
				else
					SetValue(nameof(DomainName), value);
			}
		}

		[DoNotNotify]
		public string HostName
		{
			get => IsManaged ? (string) GetValue(nameof(HostName)) : hostName;
			set
			{
				if (!IsManaged)
				{
					hostName = value;
					RaisePropertyChanged(nameof(HostName));
				}
				else
					SetValue(nameof(HostName), value);
			}
		}

		[DoNotNotify]
		public string NodeType
		{
			get => IsManaged ? (string) GetValue(nameof(NodeType)) : nodeType;
			set
			{
				if (!IsManaged)
				{
					nodeType = value;
					RaisePropertyChanged(nameof(NodeType));
				}
				else
					SetValue(nameof(NodeType), value);
			}
		}

		[DoNotNotify]
		public bool IsWinsProxyEnabled
		{
			// Unboxing with (bool) needs a boolean result; a null from GetValue would throw here
			// rather than give false.
			get => IsManaged ? (bool) GetValue(nameof(IsWinsProxyEnabled)) : isWinsProxyEnabled;
			set
			{
				if (!IsManaged)
				{
					isWinsProxyEnabled = value;
					RaisePropertyChanged(nameof(IsWinsProxyEnabled));
				}
				else
					SetValue(nameof(IsWinsProxyEnabled), value);
			}
		}

		[DoNotNotify]
		public bool IsNetworkAvailable
		{
			get => IsManaged ? (bool) GetValue(nameof(IsNetworkAvailable)) : isNetworkAvailable;
			set
			{
				if (!IsManaged)
				{
					isNetworkAvailable = value;
					RaisePropertyChanged(nameof(IsNetworkAvailable));
				}
				else
					SetValue(nameof(IsNetworkAvailable), value);
			}
		}

		[DoNotNotify]
		public bool IsAnyIpV4Available
		{
			get => IsManaged ? (bool) GetValue(nameof(IsAnyIpV4Available)) : isAnyIpV4Available;
			set
			{
				if (!IsManaged)
				{
					isAnyIpV4Available = value;
					RaisePropertyChanged(nameof(IsAnyIpV4Available));
				}
				else
					SetValue(nameof(IsAnyIpV4Available), value);
			}
		}

		[DoNotNotify]
		public bool IsAnyIpV6Available
		{
			get => IsManaged ? (bool) GetValue(nameof(IsAnyIpV6Available)) : isAnyIpV6Available;
			// A managed set goes through SetValue, which under Realm's rules needs an open write
			// transaction, as with every other property here.
			set
			{
				if (!IsManaged)
				{
					isAnyIpV6Available = value;
					RaisePropertyChanged(nameof(IsAnyIpV6Available));
				}
				else
					SetValue(nameof(IsAnyIpV6Available), value);
			}
		}
	}
}
