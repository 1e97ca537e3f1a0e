/*
 * Plain in-memory holder of host-wide network settings; Create copies each of its eight values
 * into a new NetNicGlobal realm object.
 */
using MongoDB.Bson;
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.Network
{
	public sealed class NetNicGlobalCache : IRealmObjectCache
	{
		public string DhcpScopeName { get; set; }
		public string DomainName { get; set; }
		public string HostName { get; set; }
		public string NodeType { get; set; }
		public bool IsWinsProxyEnabled { get; set; }
		public bool IsNetworkAvailable { get; set; }
		public bool IsAnyIpV4Available { get; set; }
		public bool IsAnyIpV6Available { get; set; }
		/// <summary>
		/// Each call builds a fresh, unmanaged object, so adding it to a realm is left to the
		/// caller.
		/// </summary>
		public RealmObject Create() => new NetNicGlobal { DhcpScopeName = DhcpScopeName, DomainName = DomainName, HostName = HostName, NodeType = NodeType, IsWinsProxyEnabled = IsWinsProxyEnabled, IsNetworkAvailable = IsNetworkAvailable, IsAnyIpV4Available = IsAnyIpV4Available, IsAnyIpV6Available = IsAnyIpV6Available};
	}
}
