/*
 * Pairs a plain holder for one page file's path and sizes with its Realm model. Each size is kept
 * twice, as text and as a long, and Create copies all seven values into a new WinPageFile. Any new
 * property must be added to both classes and to Create.
 */
using Realms;

namespace Diag.Database.Models.Win
{
	public sealed class WinPageFileCache : IRealmObjectCache
	{
		
		public string Path { get; set; }
		
		/// <summary>
		/// Text form of the minimum size, stored beside MinSizeLong.
		/// </summary>
		public string MinSize { get; set; }
		
		/// <summary>
		/// Numeric form of the minimum size; Create copies it as is, with no check that it matches
		/// MinSize.
		/// </summary>
		public long MinSizeLong { get; set; }
		
		public string UsedSize { get; set; }
		
		/// <summary>
		/// Create copies this as is, with no check that it matches UsedSize.
		/// </summary>
		public long UsedSizeLong { get; set; }
		
		public string MaxSize { get; set; }
		
		/// <summary>
		/// Create copies this as is, with no check that it matches MaxSize.
		/// </summary>
		public long MaxSizeLong { get; set; }
		
		public RealmObject Create()
		{
			return new WinPageFile()
                   {
                       Path = this.Path,
                       MinSize = this.MinSize,
                       MinSizeLong = this.MinSizeLong,
                       UsedSize = this.UsedSize,
                       UsedSizeLong = this.UsedSizeLong,
                       MaxSize = this.MaxSize,
                       MaxSizeLong = this.MaxSizeLong
                   };
		}
		
	}
	
	
    public sealed class WinPageFile : RealmObject
    {
        public string Path { get; set; }
	    
	    public string MinSize { get; set; }
	    
	    public long MinSizeLong { get; set; }
	    
	    
	    public string UsedSize { get; set; }
	    
	    public long UsedSizeLong { get; set; }
	    
	    
	    public string MaxSize { get; set; }
	    
	    public long MaxSizeLong { get; set; }
    }
}
