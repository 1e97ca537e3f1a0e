/*
 * Holds a service name, a dependent name and a type in both int and string form. Create copies all
 * four into a new WinServiceDependency.
 */
using Realms;

namespace Diag.Database.Models.Win
{
	public sealed class WinServiceDependencyCache : IRealmObjectCache
	{
		public string Service { get; set; }
		public string Dependent { get; set; }
		public int TypeOfI { get; set; }
		public string TypeOf { get; set; }

	    public RealmObject Create() =>
		new WinServiceDependency {Service = Service, Dependent = Dependent, TypeOf = TypeOf, TypeOfI = TypeOfI};
	}
}
