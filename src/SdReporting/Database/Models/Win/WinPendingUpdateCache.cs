/*
 * Pairs a plain holder for one pending update, with its source, destination and update type, with
 * its Realm model. Create copies all three strings into a new WinPendingUpdate, so both classes
 * and Create must change together.
 */
using Realms;

namespace Diag.Database.Models.Win
{
	public sealed class WinPendingUpdateCache : IRealmObjectCache
	{
		
		public string Source { get; set; }
		
		public string Destination { get; set; }
		
		public string UpdateType { get; set; }
		
		public RealmObject Create()
		{
			return new WinPendingUpdate()
			       {
			           Source = this.Source,
			           Destination = this.Destination,
			           UpdateType = this.UpdateType
			       };
		}
	}
	
	
    public sealed class WinPendingUpdate : RealmObject
    {
	    public string Source { get; set; }
	    
	    public string Destination { get; set; }
	    
	    public string UpdateType { get; set; }
    }
}
