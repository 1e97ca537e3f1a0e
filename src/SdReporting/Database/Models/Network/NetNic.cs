/*
 * Describes one network adapter as a Realm object: its indexes, identity, type, status, speed, DNS
 * and DHCP flags, driver and MTU values. Every property follows the same pattern. While the object
 * is unmanaged (not yet added to a realm), it reads and writes a private backing field and raises
 * PropertyChanged by hand. Once managed, it reads and writes the realm's stored value instead.
 * Status is not stored; it is computed from the StatusStr text.
 */
using System;
using System.Net.Sockets;
using Diag.Lib;
using PropertyChanged;
using Realms;
using NetworkInterface = System.Net.NetworkInformation.NetworkInterface;
using OperationalStatus = System.Net.NetworkInformation.OperationalStatus;

namespace Diag.Database.Models.Network
{
	/// <summary>
	/// Keeps all members from being stripped by the linker, since Realm reaches each property by
	/// name at run time.
	/// </summary>
	[Realms.Preserve(AllMembers = true, Conditional = false)]
	public sealed class NetNic : RealmObject
	{
		/// <summary>
		/// These backing fields are used only while the object is unmanaged; once it is managed the
		/// getters ignore them, so their contents no longer reflect the stored values.
		/// </summary>
		private string id;
		private int idx4;
		private int idx6;
		private string name;
		private string description;
		private string mac;
		/// <summary>
		/// TypeI and Type, like SpeedI and Speed, hold a number and a text form side by side;
		/// nothing in this class keeps each pair consistent, so a caller that changes one must set
		/// the other itself.
		/// </summary>
		private int typeI;
		private string type;
		private string statusStr;
		private long speedI;
		private string speed;
		private string dnsSuffix;
		private bool isdns;
		private bool isdhcp;
		private bool isddns;
		private int fwpt;
		private string drv;
		private int mtu4;
		private int mtu6;

		/// <summary>
		/// DoNotNotify stops PropertyChanged weaving from adding its own notification, because the
		/// setter raises the event itself on the unmanaged path.
		/// </summary>
		[DoNotNotify]
		[PrimaryKey]
		public string Id
		{
			// The managed branch looks the value up by the nameof string, so renaming a property
			// changes the persisted name it reads.
			get => IsManaged ? (string) GetValue(nameof(Id)) : id;
			set
			{
				// Once managed, the primary key is written through SetValueUnique, the path Realm
				// uses for primary-key values, rather than SetValue.
				if (!IsManaged)
				{
					id = value;
					// The event is raised here only on the unmanaged path; the managed branch
					// raises nothing itself.
					RaisePropertyChanged(nameof(Id));
				}
				else
					SetValueUnique(nameof(Id), value);
			}
		}

		[DoNotNotify]
		public int IndexIp4
		{
			get => IsManaged ? (int) GetValue(nameof(IndexIp4)) : idx4;
			set
			{
				if (!IsManaged)
				{
					idx4 = value;
					RaisePropertyChanged(nameof(IndexIp4));
				}
				else
					SetValue(nameof(IndexIp4), value);
			}
		}

		[DoNotNotify]
		public int IndexIp6
		{
			get => IsManaged ? (int) GetValue(nameof(IndexIp6)) : idx6;
			set
			{
				if (!IsManaged)
				{
					idx6 = value;
					RaisePropertyChanged(nameof(IndexIp6));
				}
				else
					SetValue(nameof(IndexIp6), value);
			}
		}
		
		[DoNotNotify]
		public string Name
		{
			get => IsManaged ? (string) GetValue(nameof(Name)) : name;
			set
			{
				if (!IsManaged)
				{
					name = value;
					RaisePropertyChanged(nameof(Name));
				}
				else
					SetValue(nameof(Name), value);
			}
		}

		[DoNotNotify]
		public string Description
		{
			get => IsManaged ? (string) GetValue(nameof(Description)) : description;
			set
			{
				if (!IsManaged)
				{
					description = value;
					RaisePropertyChanged(nameof(Description));
				}
				else
					SetValue(nameof(Description), value);
			}
		}

		[DoNotNotify]
		public string Mac
		{
			get => IsManaged ? (string) GetValue(nameof(Mac)) : mac;
			set
			{
				if (!IsManaged)
				{
					mac = value;
					RaisePropertyChanged(nameof(Mac));
				}
				else
					SetValue(nameof(Mac), value);
			}
		}

		[DoNotNotify]
		public int TypeI
		{
			get => IsManaged ? (int) GetValue(nameof(TypeI)) : typeI;
			set
			{
				if (!IsManaged)
				{
					typeI = value;
					RaisePropertyChanged(nameof(TypeI));
				}
				else
					SetValue(nameof(TypeI), value);
			}
		}

		[DoNotNotify]
		public string Type
		{
			get => IsManaged ? (string) GetValue(nameof(Type)) : type;
			set
			{
				if (!IsManaged)
				{
					type = value;
					RaisePropertyChanged(nameof(Type));
				}
				else
					SetValue(nameof(Type), value);
			}
		}

		[DoNotNotify]
		public string StatusStr
		{
			get => IsManaged ? (string) GetValue(nameof(StatusStr)) : statusStr;
			set
			{
				if (!IsManaged)
				{
					statusStr = value;
					RaisePropertyChanged(nameof(StatusStr));
				}
				else
					SetValue(nameof(StatusStr), value);
			}
		}

		/// <summary>
		/// Has no setter or backing field, so it is not persisted; each read parses StatusStr with
		/// SdConvert.GetEnum, so StatusStr should hold an OperationalStatus member name.
		/// </summary>
		public OperationalStatus Status => SdConvert.GetEnum<OperationalStatus>(StatusStr);
		
		[DoNotNotify]
		public long SpeedI
		{
			get => IsManaged ? (long) GetValue(nameof(SpeedI)) : speedI;
			set
			{
				if (!IsManaged)
				{
					speedI = value;
					RaisePropertyChanged(nameof(SpeedI));
				}
				else
					SetValue(nameof(SpeedI), value);
			}
		}

		[DoNotNotify]
		public string Speed
		{
			get => IsManaged ? (string) GetValue(nameof(Speed)) : speed;
			set
			{
				if (!IsManaged)
				{
					speed = value;
					RaisePropertyChanged(nameof(Speed));
				}
				else
					SetValue(nameof(Speed), value);
			}
		}

		[DoNotNotify]
		public string DnsSuffix
		{
			get => IsManaged ? (string) GetValue(nameof(DnsSuffix)) : dnsSuffix;
			set
			{
				if (!IsManaged)
				{
					dnsSuffix = value;
					RaisePropertyChanged(nameof(DnsSuffix));
				}
				else
					SetValue(nameof(DnsSuffix), value);
			}
		}

		[DoNotNotify]
		public bool IsDnsEnabled
		{
			get => IsManaged ? (bool) GetValue(nameof(IsDnsEnabled)) : isdns;
			set
			{
				if (!IsManaged)
				{
					isdns = value;
					RaisePropertyChanged(nameof(IsDnsEnabled));
				}
				else
					SetValue(nameof(IsDnsEnabled), value);
			}
		}

		[DoNotNotify]
		public bool IsIp4DhcpEnabled
		{
			get => IsManaged ? (bool) GetValue(nameof(IsIp4DhcpEnabled)) : isdhcp;
			set
			{
				if (!IsManaged)
				{
					isdhcp = value;
					RaisePropertyChanged(nameof(IsIp4DhcpEnabled));
				}
				else
					SetValue(nameof(IsIp4DhcpEnabled), value);
			}
		}

		[DoNotNotify]
		public bool IsDynamicDnsEnabled
		{
			get => IsManaged ? (bool) GetValue(nameof(IsDynamicDnsEnabled)) : isddns;
			set
			{
				if (!IsManaged)
				{
					isddns = value;
					RaisePropertyChanged(nameof(IsDynamicDnsEnabled));
				}
				else
					SetValue(nameof(IsDynamicDnsEnabled), value);
			}
		}

		[DoNotNotify]
		public int FwProfileType2
		{
			get => IsManaged ? (int) GetValue(nameof(FwProfileType2)) : fwpt;
			set
			{
				if (!IsManaged)
				{
					fwpt = value;
					RaisePropertyChanged(nameof(FwProfileType2));
				}
				else
					SetValue(nameof(FwProfileType2), value);
			}
		}

		[DoNotNotify]
		public string FileDriver
		{
			get => IsManaged ? (string) GetValue(nameof(FileDriver)) : drv;
			set
			{
				if (!IsManaged)
				{
					drv = value;
					RaisePropertyChanged(nameof(FileDriver));
				}
				else
					SetValue(nameof(FileDriver), value);
			}
		}

		[DoNotNotify]
		public int MtuIp4
		{
			get => IsManaged ? (int) GetValue(nameof(MtuIp4)) : mtu4;
			set
			{
				if (!IsManaged)
				{
					mtu4 = value;
					RaisePropertyChanged(nameof(MtuIp4));
				}
				else
					SetValue(nameof(MtuIp4), value);
			}
		}

		/// <summary>
		/// A new property added after this one needs its own backing field, DoNotNotify and both
		/// branches, so that it behaves the same way whether or not the object is managed.
		/// </summary>
		[DoNotNotify]
		public int MtuIp6
		{
			get => IsManaged ? (int) GetValue(nameof(MtuIp6)) : mtu6;
			set
			{
				if (!IsManaged)
				{
					mtu6 = value;
					RaisePropertyChanged(nameof(MtuIp6));
				}
				else
					SetValue(nameof(MtuIp6), value);
			}
		}
	}
}
