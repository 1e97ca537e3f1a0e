/*
 * Defines a Realm-persisted record, SepConsoleDbXml, and a plain cache whose Create copies every
 * field into a new unmanaged instance ready to be added to a realm.
 */
using Realms;
using System;

namespace Diag.Database.Models.Sep
{


	public sealed class SepConsoleDbXmlCache : IRealmObjectCache
	{
		public string Id { get; set; }
		public string Type { get; set; }
		public string OwnerId { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public DateTimeOffset Date { get; set; }
		public string GroupName { get; set; }
		public string ArchivePath { get; set; }

		/// <summary>
		/// The copy is field for field, so any new property needs a matching assignment here.
		/// </summary>
		public RealmObject Create()
		{
			return new SepConsoleDbXml
			{
				Id = this.Id,
				Type = this.Type,
				OwnerId = this.OwnerId,
				Name = this.Name,
				Description = this.Description,
				Date = this.Date,
				GroupName = this.GroupName,
				ArchivePath = this.ArchivePath
			};
		}
	}

	[Preserve(AllMembers = true)]
	public sealed class SepConsoleDbXml : RealmObject
	{
		/// <summary>
		/// Realm rejects adding a second object with the same Id unless the add is done in update
		/// mode.
		/// </summary>
		[PrimaryKey]
		public string Id { get; set; }

		[Indexed]
		public string Type { get; set; }

		[Indexed]
		public string OwnerId { get; set; }

		public string Name { get; set; }

		public string Description { get; set; }

		public DateTimeOffset Date { get; set; }

		[Indexed]
		public string GroupName { get; set; }

		public string ArchivePath { get; set; }

		[Preserve]
		public SepConsoleDbXml() { }

	}


}
