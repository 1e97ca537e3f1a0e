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
		private string dns;
		private string dns2;
		private string name;
		private string nt;
		private bool iwpe;
		private bool ina;
		private bool iai4;
		private bool iai6;

		/// <summary>
		/// Field names do not match the properties: dns backs DhcpScopeName and dns2 backs
		/// DomainName. Check the pair when editing either one.
		/// </summary>
		[DoNotNotify]
		public string DhcpScopeName
		{
			get => IsManaged ? (string) GetValue(nameof(DhcpScopeName)) : dns;
			set
			{
				// Raises PropertyChanged on every unmanaged set. [DoNotNotify] above stops Fody
				// from adding a second notification.
				if (!IsManaged)
				{
					dns = value;
					RaisePropertyChanged(nameof(DhcpScopeName));
				}
				else
					SetValue(nameof(DhcpScopeName), value);
			}
		}

		[DoNotNotify]
		public string DomainName
		{
			get => IsManaged ? (string) GetValue(nameof(DomainName)) : dns2;
			set
			{
				if (!IsManaged)
				{
					dns2 = value;
					RaisePropertyChanged(nameof(DomainName));
				}
				else
					SetValue(nameof(DomainName), value);
			}
		}

		[DoNotNotify]
		public string HostName
		{
			get => IsManaged ? (string) GetValue(nameof(HostName)) : name;
			set
			{
				if (!IsManaged)
				{
					name = value;
					RaisePropertyChanged(nameof(HostName));
				}
				else
					SetValue(nameof(HostName), value);
			}
		}

		[DoNotNotify]
		public string NodeType
		{
			get => IsManaged ? (string) GetValue(nameof(NodeType)) : nt;
			set
			{
				if (!IsManaged)
				{
					nt = value;
					RaisePropertyChanged(nameof(NodeType));
				}
				else
					SetValue(nameof(NodeType), value);
			}
		}

		[DoNotNotify]
		public bool IsWinsProxyEnabled
		{
			get => IsManaged ? (bool) GetValue(nameof(IsWinsProxyEnabled)) : iwpe;
			set
			{
				if (!IsManaged)
				{
					iwpe = value;
					RaisePropertyChanged(nameof(IsWinsProxyEnabled));
				}
				else
					SetValue(nameof(IsWinsProxyEnabled), value);
			}
		}

		[DoNotNotify]
		public bool IsNetworkAvailable
		{
			get => IsManaged ? (bool) GetValue(nameof(IsNetworkAvailable)) : ina;
			set
			{
				if (!IsManaged)
				{
					ina = value;
					RaisePropertyChanged(nameof(IsNetworkAvailable));
				}
				else
					SetValue(nameof(IsNetworkAvailable), value);
			}
		}

		[DoNotNotify]
		public bool IsAnyIpV4Available
		{
			get => IsManaged ? (bool) GetValue(nameof(IsAnyIpV4Available)) : iai4;
			set
			{
				if (!IsManaged)
				{
					iai4 = value;
					RaisePropertyChanged(nameof(IsAnyIpV4Available));
				}
				else
					SetValue(nameof(IsAnyIpV4Available), value);
			}
		}

		[DoNotNotify]
		public bool IsAnyIpV6Available
		{
			get => IsManaged ? (bool) GetValue(nameof(IsAnyIpV6Available)) : iai6;
			set
			{
				if (!IsManaged)
				{
					iai6 = value;
					RaisePropertyChanged(nameof(IsAnyIpV6Available));
				}
				else
					SetValue(nameof(IsAnyIpV6Available), value);
			}
		}
	}
}
