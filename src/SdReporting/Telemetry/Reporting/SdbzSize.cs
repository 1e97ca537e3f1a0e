
/*
 * A telemetry ping that sends a size in bytes as a SizeInBytes parameter under its own module
 * name.
 */
namespace Diag.Telemetry.Reporting
{
    public class SdbzSize : Ping
    {
        internal SdbzSize()
        {
            Module = nameof(SdbzSize); //ClassName
        }

        internal void SendPing(long size)
        {
            ParameterList.Add(new Parameter("SizeInBytes",
                $"{size}"));
            Send();
        }
    }
}
