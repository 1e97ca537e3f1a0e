/*
 * A plain holder whose Create builds a DlpEnforcePsTotalIncidentsByDetectionServer90Days object
 * from its monitor name, host, date and incident count.
 */
using PropertyChanged;
using Realms;
using System;

namespace Diag.Database.Models.Dlp
{
	public sealed class DlpEnforcePsTotalIncidentsByDetectionServer90DaysCache : IRealmObjectCache
	{
		public string MonitorName { get; set; }
		public string Host { get; set; }
		public DateTimeOffset ThisDate { get; set; }
		public int NumIncidents { get; set; }

		/// <summary>
		/// Each call returns a new object.
		/// </summary>
		public RealmObject Create()
		{
			return new DlpEnforcePsTotalIncidentsByDetectionServer90Days
			{
				MonitorName = MonitorName,
				Host = Host,
				ThisDate = ThisDate,
				NumIncidents = NumIncidents
			};
		}
	}
}
