using Realms;

namespace Diag.Database.Models.Win
{
	/// <summary>
	/// Pairs a plain holder for one performance counter reading with its Realm model. Object,
	/// Parent, Instance and Counter together name the counter, and ExplainText describes it. Create
	/// copies all seven strings into a new WinPerfmonCounter, so both classes and Create must
	/// change together.
	/// </summary>
	public sealed class WinPerfmonCounterCache : IRealmObjectCache
	{
		
		public string Object { get; set; }
		
		public string Parent { get; set; }
		
		public string Instance { get; set; }
		
		public string Counter { get; set; }
		
		public string ExplainText { get; set; }
		
		/// <summary>
		/// Kept as text rather than a number, so no numeric parsing happens here.
		/// </summary>
		public string Value { get; set; }
		
		/// <summary>
		/// A string despite its name, and copied into the Realm model unparsed.
		/// </summary>
		public string TimeSpan { get; set; }
		
		public RealmObject Create()
		{
			return new WinPerfmonCounter()
			       {
			           Object = this.Object,
			           Parent = this.Parent,
			           Instance = this.Instance,
			           Counter = this.Counter,
			           ExplainText = this.ExplainText,
			           Value = this.Value,
			           TimeSpan = this.TimeSpan
			       };
		}
	}
	
	
    public sealed class WinPerfmonCounter : RealmObject
    {
	    public string Object { get; set; }
	    
	    public string Parent { get; set; }
	    
	    public string Instance { get; set; }
	    
	    public string Counter { get; set; }
	    
	    public string ExplainText { get; set; }
	    
	    public string Value { get; set; }
	    
	    public string TimeSpan { get; set; }
    }
}
