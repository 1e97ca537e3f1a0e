/*
 * Persists one site's settings as a Realm object: its identity, suspension state, and groups of
 * backup, LU and DbTrans scheduling values. Every property is a string, so numbers, flags, days
 * and times arrive as text and readers must parse them. [DoNotNotify] keeps each property out of
 * the PropertyChanged weaver's change notifications.
 */
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.Sep
{
	public sealed class SepmSite:  RealmObject
	{
		/// <summary>
		/// Id carries no primary-key attribute, so Realm does not stop two stored sites from
		/// sharing the same Id.
		/// </summary>
		[DoNotNotify]
		public string Id { get; set; }

		[DoNotNotify]
		public string Name { get; set; }

		[DoNotNotify]
		public string Suspended { get; set; }

		/// <summary>
		/// The backup group keeps its schedule start as separate day-of-week, hour and minute
		/// strings.
		/// </summary>
		[DoNotNotify]
		public string BackupMasterServer { get; set; }

		[DoNotNotify]
		public string BackupMaxHistory { get; set; }

		[DoNotNotify]
		public string BackupContent { get; set; }

		[DoNotNotify]
		public string BackupScheduleEnable { get; set; }

		[DoNotNotify]
		public string BackupStartDayOfWeek { get; set; }

		[DoNotNotify]
		public string BackupStartHour { get; set; }

		[DoNotNotify]
		public string BackupStartMinute { get; set; }

		/// <summary>
		/// The LU group starts here and runs through LUServerType.
		/// </summary>
		[DoNotNotify]
		public string LURevisions { get; set; }

		[DoNotNotify]
		public string LUExtractFullPackage { get; set; }

		[DoNotNotify]
		public string LUFrequency { get; set; }

		[DoNotNotify]
		public string LUFrequencyInterval { get; set; }

		[DoNotNotify]
		public string LUSpecifyTimeRange { get; set; }

		[DoNotNotify]
		public string LUDayOfWeek { get; set; }

		[DoNotNotify]
		public string LUStartTime { get; set; }

		[DoNotNotify]
		public string LUEndTime { get; set; }

		[DoNotNotify]
		public string LUAllowRetry { get; set; }

		[DoNotNotify]
		public string LURetryWindow { get; set; }

		[DoNotNotify]
		public string LURetryInterval { get; set; }

		[DoNotNotify]
		public string LUServerType { get; set; }

		/// <summary>
		/// The DbTrans scheduling group closes the record.
		/// </summary>
		[DoNotNotify]
		public string DbTransScheduleEnable { get; set; }

		[DoNotNotify]
		public string DbTransSimpleFrequency { get; set; }

		[DoNotNotify]
		public string DbTransFrequencyInterval { get; set; }

		[DoNotNotify]
		public string DbTransStartDayOfWeek { get; set; }

		[DoNotNotify]
		public string DbTransStartHour { get; set; }

		[DoNotNotify]
		public string DbTransStartMinute { get; set; }
	}
}
