/*
 * Base for versioned JSON payloads. The constructor sets JsonVersion to the subclass's
 * CurrentJsonVersion, and SqlTelemetryParsedVersions defaults to version 0 only.
 */
namespace Diag.Telemetry
{
    public abstract class JsonPingVersion
    {
        #region public
        public abstract int CurrentJsonVersion { get; }

        public virtual int[] SqlTelemetryParsedVersions => new[] { 0 };

        public int JsonVersion { get; set; }

        protected JsonPingVersion()
        {
            JsonVersion = CurrentJsonVersion;
        }
        #endregion
    }
}
