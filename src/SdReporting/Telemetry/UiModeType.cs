namespace Diag.Telemetry
{
    /// <summary>
    /// Whether the tool ran with a UI or silently.
    /// </summary>
    public enum UiModeType
    {
        Ui = 0,
        Silent = 1,
        // How the user came to the action: a scan started by click, a logging collection, a
        // file opened into the report viewer.
        Click = 2,
        Collect = 3,
        FileToReport = 4,
    }
}
