/*
 * Telemetry ping under module SdbzSize that adds a SizeInBytes parameter and sends it immediately.
 */
using Diag.Telemetry;

namespace Diag.Collect.Telemetry
{
	public class SdbzSize : Ping
	{
		internal SdbzSize()
		{
			Module = nameof(SdbzSize);
		}

		internal void SendPing(long size)
		{
			ParameterList.Add(new Parameter("SizeInBytes", size.ToString()));
			Send();
		}
	}
}
