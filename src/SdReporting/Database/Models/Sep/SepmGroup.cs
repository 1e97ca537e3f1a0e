/*
 * Stores group records both as a plain cache object and as the Realm model SepmGroup, with Create
 * copying the four values from one to the other.
 */
using System;

using PropertyChanged;

using Realms;

namespace Diag.Database.Models.Sep
{
	public sealed class SepmGroupCache : IRealmObjectCache {
		public string
			DomainId {
			get;
			set;
		}
		public string
			Name {
			get;
			set;
		}
		public string
			Type {
			get;
			set;
		}
		public Int32
			Deleted {
			get;
			set;
		}

		public RealmObject Create() {
			return new SepmGroup() { DomainId = DomainId, Name = Name, Type = Type, Deleted = Deleted };
		}
	}

	[Preserve(AllMembers = true)]
	public sealed class SepmGroup : RealmObject {
		[Preserve, DoNotNotify]
		public string DomainId { get; set; }


		[Preserve, DoNotNotify]
		public string Name { get; set; }


		[Preserve, DoNotNotify]
		public string Type { get; set; }


		/// <summary>
		/// Deleted is stored as an integer and copied unchanged from the cache.
		/// </summary>
		[Preserve, DoNotNotify]
		public int Deleted { get; set; }
	}
}
