/*
 * Carries the launcher's result: an exit code with an optional title and description, built
 * through Ok or Error.
 */
namespace Diag.Sfx {
    public class SfxExit {
        /// <summary>
        /// Error codes are negative. Ok is 0 and the following members count up from it, so
        /// ExitByUser is 1 and Version is 5.
        /// </summary>
        public enum Code { ErrorLowDriveSpace = -4, ErrorExtract = -3, ErrorCreateDir = -2, ErrorUnknown = -1, Ok, ExitByUser, ExitAsUpdated, ExitForReboot, Help, Version }
        public string Title { get; set; }
        public string Description { get; set; }
        public Code ExitCode { get; set; }

        public static SfxExit Ok(string title = null, string description = null) {
            return new SfxExit { ExitCode = Code.Ok, Title = title, Description = description };
        }

        public static SfxExit Error(Code exitCode, string title = null, string description = null) {
            return new SfxExit { ExitCode = exitCode, Title = title, Description = description };
        }
    }
}
