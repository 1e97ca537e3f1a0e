/*
 * A name and value pair; Ping.Create passes each one to EnttTelemetry as an extended parameter.
 */
namespace Diag.Telemetry
{
    public class Parameter
    {
        public string Name { get; set; }

        public string Value { get; set; }

        public Parameter(string name, string value)
        {
            Name = name;
            Value = value;
        }
    }
}
