/*
 * UI actions used for telemetry: support data collection, debug toggles, file opening, product
 * logging, reboot and scan. Zero, the default, is ForSupportAllData.
 */
namespace Diag.Telemetry
{
    public enum UiActivityType
    {
        ForSupportAllData = 0,
        EnableDebug = 1,
        DisableDebug = 2,
        OpenFile = 3,
        ProductLogging = 4,
        ProductLoggingOnly = 5,
        RebootForDebug = 6,
        Scan = 7,
    }
}
