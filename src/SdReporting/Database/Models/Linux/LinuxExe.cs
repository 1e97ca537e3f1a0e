/*
 * Stores the outcome of running one executable with its arguments as a Realm object: a status
 * text, the exit code, both output streams and any exception message.
 */
using Diag.Lib;
using Realms;

namespace Diag.Database.Models.Linux
{
    [Preserve(AllMembers = true)]
    public sealed class LinuxExe : RealmObject
    {
        public string Exe { get; set; }
        public string Args { get; set; }
        public string Source { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// Parsed from Status on every read; it has no setter, so Realm does not store it. Any
        /// Status string outside the enum names is handled by SdConvert.GetEnum.
        /// </summary>
        public Enums.Status StatusType => Diag.Lib.SdConvert.GetEnum<Enums.Status>(Status);
        public int ExitCode { get; set; }
        public string StandardOutput { get; set; }
        public string ErrorOutput { get; set; }
        public string ExceptionMessage { get; set; }
        public class Enums
        {
            public enum Status
            {
                NotRun,
                Ran,
                NoData,
                Error,
                Exception
            }
        }
    }
}
