/*
 * The telemetry category, Scan or Usage. Zero, the default value, is Unknown.
 */
namespace Diag.Telemetry
{
    public enum CategoryType
    {
        Unknown = 0,
        Scan = 1,
        Usage = 2,
    }
}
