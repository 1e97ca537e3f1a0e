/*
 * Holds a drive's details as plain settable properties and turns them into a persisted model
 * through Create, which copies every property one-to-one into a new FsDrive. Nothing is validated
 * or derived along the way, so nulls and zeros land in the realm object unchanged.
 */
namespace Diag.Database.Models.FileSystem
{
	public sealed class FsDriveCache : IRealmObjectCache
	{
		public string                                     Id { get; set; }
		public string                                 Name { get; set; }
		public string                                   Bus { get; set; }
		public string                                Label { get; set; }
		public string                              Format { get; set; }
		public string                               Drive { get; set; }
		public long                    AvailableFreeSpaceI { get; set; }
		public string                    AvailableFreeSpace { get; set; }
		public long                       TotalFreeSpaceI { get; set; }
		public string                       TotalFreeSpace { get; set; }
		public long                             TotalSizeI { get; set; }
		public string                             TotalSize { get; set; }
		public bool                             IsDynamic { get; set; }
		public string                          Partition { get; set; }
		public bool                         IsCompressed { get; set; }
		public string                               GUID { get; set; }
		public bool                               IsReady { get; set; }

		/// <summary>
		/// This pair follows the same rule and is copied as given.
		/// </summary>
		public int                      BitLockerStatusI { get; set; }
		public string                     BitLockerStatus { get; set; }

		/// <summary>
		/// Builds a fresh FsDrive on every call; this method does not add it to any realm.
		/// </summary>
		public Realms.RealmObject Create()
		{
			return new FsDrive
			{
				Id = Id,
				Name = Name,
				Bus = Bus,
				Label = Label,
				Format = Format,
				Drive = Drive, 
				AvailableFreeSpaceI = AvailableFreeSpaceI,
				AvailableFreeSpace = AvailableFreeSpace,
				TotalFreeSpaceI    = TotalFreeSpaceI,
				TotalFreeSpace     = TotalFreeSpace,
				TotalSizeI         = TotalSizeI,
				TotalSize          = TotalSize,
				IsDynamic          = IsDynamic,
				Partition          = Partition,
				IsCompressed       = IsCompressed,
				GUID               = GUID,
				IsReady            = IsReady,
				BitLockerStatusI   = BitLockerStatusI,
				BitLockerStatus    = BitLockerStatus,
			};
		}
	}
}
