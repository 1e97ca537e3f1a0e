/*
 * Describes one client health entry by category, group, computer and detail, both as a plain cache
 * object and as the Realm model SepmClientHealth. Create on the cache copies all six values
 * across.
 */
using System;

using PropertyChanged;

using Realms;

namespace Diag.Database.Models.Sep {
	public sealed class SepmClientHealthCache : IRealmObjectCache {
		public string
			Category {
			get;
			set;
		}
		public string
			DomainGroup {
			get;
			set;
		}
		public string
			ComputerName {
			get;
			set;
		}
		public string
			Detail {
			get;
			set;
		}
		public string
			LastCheckIn {
			get;
			set;
		}
		public Int32
			DaysBetween {
			get;
			set;
		}

		/// <summary>
		/// Builds a new model that is not yet written to any realm.
		/// </summary>
		public RealmObject Create() {
			return new SepmClientHealth() { Category = Category, DomainGroup = DomainGroup, ComputerName = ComputerName, Detail = Detail, LastCheckIn = LastCheckIn, DaysBetween = DaysBetween };
		}
	}

	[Preserve(AllMembers = true)]
	public sealed class SepmClientHealth : RealmObject {
		[Preserve, DoNotNotify]
		public string Category { get; set; }


		[Preserve, DoNotNotify]
		public string DomainGroup { get; set; }


		[Preserve, DoNotNotify]
		public string ComputerName { get; set; }


		[Preserve, DoNotNotify]
		public string Detail { get; set; }


		/// <summary>
		/// The last check-in is kept as text, not as a parsed date.
		/// </summary>
		[Preserve, DoNotNotify]
		public string LastCheckIn { get; set; }


		[Preserve, DoNotNotify]
		public int DaysBetween { get; set; }
	}
}
