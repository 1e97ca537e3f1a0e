/*
 * Pairs a plain holder for one OS update with the Realm model it turns into. Create copies all
 * four string fields one to one into a new WinOsUpdate, so a property added to either class must
 * also be added to the other and to Create.
 */
using Realms;

namespace Diag.Database.Models.Win
{
	public sealed class WinOsUpdateCache : IRealmObjectCache
	{
		
		public string Id { get; set; }
		
		public string Name { get; set; }
		
		/// <summary>
		/// Held as text, so no date parsing or format check happens here.
		/// </summary>
		public string InstalledOn { get; set; }
		
		public string ReleaseType { get; set; }
		
		public RealmObject Create()
		{
			return new WinOsUpdate
                   {
                       Id = this.Id,
                       Name = this.Name,
                       InstalledOn = this.InstalledOn,
                       ReleaseType = this.ReleaseType
                   };
		}
		
	}
	
	
    public sealed class WinOsUpdate : RealmObject
    {
	    public string Id { get; set; }
	    
	    public string Name { get; set; }
	    
	    public string InstalledOn { get; set; }
	    
	    public string ReleaseType { get; set; }
    }
}
