/*
 * Plain holder for the eight stored fields of LinuxExe. Create copies each of them into a new
 * LinuxExe.
 */
using Realms;

namespace Diag.Database.Models.Linux
{
    public sealed class LinuxExeCache : IRealmObjectCache
    {
        public string Exe { get; set; }
        public string Args { get; set; }
        public string Source { get; set; }
        public string Status { get; set; }
        public int ExitCode { get; set; }
        public string StandardOutput { get; set; }
        public string ErrorOutput { get; set; }
        public string ExceptionMessage { get; set; }
        /// <summary>
        /// StatusType is not copied, since LinuxExe derives it from Status.
        /// </summary>
        public RealmObject Create() => new LinuxExe() { Exe = Exe, Args = Args, Source = Source, Status = Status, ExitCode = ExitCode, StandardOutput = StandardOutput, ErrorOutput = ErrorOutput, ExceptionMessage = ExceptionMessage };
    }
}
