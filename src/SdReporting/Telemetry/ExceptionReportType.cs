/*
 * Marks a reported exception as caught or uncaught. Zero, the default, means caught.
 */
namespace Diag.Telemetry
{
    public enum ExceptionReportType
    {
        ExceptionCaught = 0,
        UncaughtException = 1,
    }
}
