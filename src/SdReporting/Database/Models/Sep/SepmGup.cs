/*
 * Stores one entry per computer, with its ids, name, IP address and port, both as a plain cache
 * object and as the Realm model SepmGup. Create copies the five strings across.
 */
using PropertyChanged;

using Realms;

namespace Diag.Database.Models.Sep {
	public sealed class SepmGupCache : IRealmObjectCache {
		public string
			Id {
			get;
			set;
		}
		public string
			ComputerId {
			get;
			set;
		}
		public string
			ComputerName {
			get;
			set;
		}
		public string
			IPAddress {
			get;
			set;
		}
		public string
			Port {
			get;
			set;
		}

		public RealmObject Create() {
			return new SepmGup() { Id = Id, ComputerId = ComputerId, ComputerName = ComputerName, IPAddress = IPAddress, Port = Port };
		}
	}

	[Preserve(AllMembers = true)]
	public sealed class SepmGup : RealmObject {
		[Preserve, DoNotNotify]
		public string Id { get; set; }


		[Preserve, DoNotNotify]
		public string ComputerId { get; set; }


		[Preserve, DoNotNotify]
		public string ComputerName { get; set; }


		[Preserve, DoNotNotify]
		public string IPAddress { get; set; }


		/// <summary>
		/// Port is kept as a string, so no numeric range is checked here.
		/// </summary>
		[Preserve, DoNotNotify]
		public string Port { get; set; }
	}
}
