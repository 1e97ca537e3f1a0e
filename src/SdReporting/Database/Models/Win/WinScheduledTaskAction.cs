/*
 * Stores one action of a scheduled task as a Realm object made only of string columns. It declares
 * no primary key and no index, so nothing here keeps ActionId unique, and rows for one task are
 * found by matching TaskPath.
 */
using MongoDB.Bson;
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.Win
{
    /// <summary>
    /// Preserve keeps every member through linker trimming, so Realm can still reach these
    /// properties at runtime.
    /// </summary>
    [Preserve(AllMembers=true)]
    public sealed class WinScheduledTaskAction : RealmObject
    {
        /// <summary>
        /// DoNotNotify, used on every property here, keeps the PropertyChanged weaver from adding
        /// its notification code to the setter.
        /// </summary>
        [DoNotNotify]
        public string TaskPath { get; set; }
        [DoNotNotify]
        public string ActionId { get; set; }
        [DoNotNotify]
        public string ActionType { get; set; }
        [DoNotNotify]
        public string Target { get; set; }
        [DoNotNotify]
        public string Arguments { get; set; }
        [DoNotNotify]
        public string WorkingDirectory { get; set; }
        [DoNotNotify]
        public string Title { get; set; }
        [DoNotNotify]
        public string Message { get; set; }
        [DoNotNotify]
        public string Server { get; set; }
        [DoNotNotify]
        public string Subject { get; set; }
        [DoNotNotify]
        public string To { get; set; }
        [DoNotNotify]
        public string Cc { get; set; }
        [DoNotNotify]
        public string Bcc { get; set; }
        [DoNotNotify]
        public string ReplyTo { get; set; }
        [DoNotNotify]
        public string From { get; set; }
        [DoNotNotify]
        public string MimeHeaders { get; set; }
        [DoNotNotify]
        public string FsFileId { get; set; }
    }
}
