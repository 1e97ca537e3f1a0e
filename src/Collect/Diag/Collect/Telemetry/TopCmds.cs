using Diag.Collect;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Diag.Telemetry;
using System;
using System.Linq;

namespace Diag.Collect.Telemetry
{
	/// <summary>
	/// To send a TopCmd telemetry report.
	/// </summary>
	public class TopCmds : Ping
	{
		/// <summary>
		/// Instantiates a <see cref="TopCmds"/>.
		/// </summary>
		public TopCmds()
		{
			// Each command gets its own "Secs_CmdName" entry instead of one value replacing the
			// next.
			ReplaceFirstOccurrence = false;
			Module = nameof(TopCmds);
		}

		/// <summary>
		/// Sets top 10 commands into this ping.
		/// </summary>
		public TopCmds Create(long totalSecs, IDbConfig dbConfig)
		{
			try
			{
				ParameterList.Add(new Parameter("Total_Secs", totalSecs.ToString()));
				using (var dbReader = dbConfig.GetDbReader())
				{
					// Slowest commands first.
					var cmds = dbReader.All<SdCmd>().OrderByDescending(p => p.Seconds);

					int i = 0;
					foreach (SdCmd cmd in cmds)
					{
						// Caps the report at 10 commands; i counts before the check.
						if (i++ >= 10)
							break;

						// Value format is "<seconds> <command id>".
						ParameterList.Add(new Parameter("Secs_CmdName", $"{cmd.Seconds} {cmd.Id}"));
					}
				}
			}
			catch (Exception e) 
			{ 
				LogFile.Current.Write(e);
				e.SendTelemetry(new ObjectName().FullName);
			}

			return this;
		}
	}
}
