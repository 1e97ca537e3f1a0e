/*
 * Plain in-memory holder for one IP address of an adapter, tied to it through NicId; Create copies
 * the stored values into a new NetNicIp realm object. IpType and AddressFamily are parsed from
 * their string forms on each read and are not copied, so NetNicIp receives only the strings.
 */
using System.Net;
using System.Net.Sockets;
using MongoDB.Bson;
using Realms;
using IPAddress = System.Net.IPAddress;

namespace Diag.Database.Models.Network
{
	public sealed class NetNicIpCache : IRealmObjectCache
	{
		public string Id { get; set; }
		public string NicId { get; set; }
		public string IpTypeStr { get; set; }
		public IpType IpType => Lib.SdConvert.GetEnum<IpType>(IpTypeStr);
		public string Address { get; set; }
		public string AddressFamilyStr { get; set; }
		public AddressFamily AddressFamily => Lib.SdConvert.GetEnum<AddressFamily>(AddressFamilyStr);
		public bool IsIPv6LinkLocal { get; set; }
		public bool IsIPv6Multicast { get; set; }
		public bool IsIPv6SiteLocal { get; set; }
		public long ScopeId { get; set; }
		public RealmObject Create() => new NetNicIp { Id = Id, NicId = NicId, IpTypeStr = IpTypeStr, Address = Address, AddressFamilyStr = AddressFamilyStr, IsIPv6LinkLocal = IsIPv6LinkLocal, IsIPv6Multicast = IsIPv6Multicast, IsIPv6SiteLocal = IsIPv6SiteLocal, ScopeId = ScopeId };
	}
}
