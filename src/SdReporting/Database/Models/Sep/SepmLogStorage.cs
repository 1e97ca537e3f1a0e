/*
 * Realm-persisted log storage limits per site and log type, every value stored as text and
 * excluded from change notification.
 */
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.Sep
{
	public sealed class SepmLogStorage : RealmObject
	{
		[DoNotNotify]
		public string Site { get; set; }

		[DoNotNotify]
		public string LogType { get; set; }

		[DoNotNotify]
		public string MaxLogSize { get; set; }

		[DoNotNotify]
		public string MaxLogDays { get; set; }
	}
}
