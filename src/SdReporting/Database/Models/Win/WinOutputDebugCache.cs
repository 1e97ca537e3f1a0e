/*
 * Pairs a plain holder for one debug-output message with its Realm model. The holder also keeps
 * the emitting process's id, name and window title. Create copies each field into a new
 * WinOutputDebug, so both classes and Create must change together.
 */
using Realms;

namespace Diag.Database.Models.Win
{
	public sealed class WinOutputDebugCache : IRealmObjectCache
	{
		
		/// <summary>
		/// Copied as the same int; it is never checked against a live process.
		/// </summary>
		public int Pid { get; set; }
		
		public string Process { get; set; }
		
		public string WindowsTitle { get; set; }
		
		public string Message { get; set; }
		
		public RealmObject Create()
		{
			return new WinOutputDebug
                   {
                       Pid = this.Pid,
                       Process = this.Process,
                       WindowsTitle = this.WindowsTitle,
                       Message = this.Message
                   };
		}
		
	}
	
	
    public sealed class WinOutputDebug : RealmObject
    {
	    public int Pid { get; set; }
	    
	    public string Process { get; set; }
	    
	    public string WindowsTitle { get; set; }
	    
	    public string Message { get; set; }
    }
}
