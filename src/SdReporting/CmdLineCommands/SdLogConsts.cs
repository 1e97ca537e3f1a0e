/*
 * Holds the sd-log command name and the names of its cert, log and sfx arguments.
 */
namespace Diag.CmdLineCommands
{
    public static class SdLogConsts
    {
        public const string SdLog = "sd-log";
        public const string SdLogArgCert = "cert";
        public const string SdLogArgLog = "log";
        public const string SdLogArgSfx = "sfx";
    }
}
