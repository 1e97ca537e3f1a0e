namespace Diag.Telemetry
{
    /// <summary>
    /// Whether the tool ran with a UI or silently.
    /// </summary>
    public enum UiModeType
    {
        Ui = 0,
        Silent = 1,
    }
}
