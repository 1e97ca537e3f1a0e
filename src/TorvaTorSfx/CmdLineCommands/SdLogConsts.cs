namespace Diag.CmdLineCommands
{
    /// <summary>
    /// Logging names shared separately from CmdLineShared; they must stay equal to the matching
    /// constants there.
    /// </summary>
    public static class SdLogConsts
    {
        public const string SdLog = "sd-log"; // Indicates logging option
        public const string SdLogArgLog = "log"; // Log after the certificate processing
        public const string SdLogArgCert = "cert"; // Log the certificate processing and general logging
        public const string SdLogArgSfx = "sfx"; // Log update and self extraction
    }
}
