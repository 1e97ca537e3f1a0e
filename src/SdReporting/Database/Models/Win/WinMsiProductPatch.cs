/*
 * Realm record linking a patch to an MSI product, with both GUIDs indexed for lookups.
 */
using Realms;

namespace Diag.Database.Models.Win
{
	public sealed class WinMsiProductPatch : RealmObject
	{
		[Indexed]
		public string ProductGuid { get; set; }
		
		[Indexed]
		public string PatchGuid { get; set; }
		
		public string Name { get; set; }
		public string Installed { get; set; }
	}
}
