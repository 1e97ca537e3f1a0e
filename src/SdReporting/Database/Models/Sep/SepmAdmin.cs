/*
 * Holds admin records both as a plain cache object and as the Realm model SepmAdmin. The cache's
 * Create copies its four values into a new model instance.
 */
using System;

using PropertyChanged;

using Realms;

namespace Diag.Database.Models.Sep {
	public sealed class SepmAdminCache : IRealmObjectCache {
		public string
			Name {
			get;
			set;
		}
		public string
			DomainId {
			get;
			set;
		}
		public long
			LastChange {
			get;
			set;
		}
		public Int32
			DaysSinceLogin {
			get;
			set;
		}
		/// <summary>
		/// The returned object is not yet added to any realm.
		/// </summary>
		public RealmObject Create() {
			return new SepmAdmin() { Name = Name, DomainId = DomainId, LastChange = LastChange, DaysSinceLogin = DaysSinceLogin };
		}
	}


	[Preserve(AllMembers = true)]
	public sealed class SepmAdmin : RealmObject {
		[Preserve, DoNotNotify]
		public string Name { get; set; }


		[Preserve, DoNotNotify]
		public string DomainId { get; set; }


		[Preserve, DoNotNotify]
		public long LastChange { get; set; }


		[Preserve, DoNotNotify]
		public int DaysSinceLogin { get; set; }
	}

}
