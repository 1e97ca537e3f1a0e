/*
 * Holds one scheduled task action as plain settable strings and turns it into a
 * WinScheduledTaskAction Realm object through Create. Each of the seventeen properties is copied
 * one to one onto the new object. The cache class itself is not a Realm object.
 */
using Realms;

namespace Diag.Database.Models.Win
{
    public sealed class WinScheduledTaskActionCache : IRealmObjectCache
    {
        /// <summary>
        /// TaskPath and ActionId are copied like every other field, and nothing here checks that
        /// they are set.
        /// </summary>
        public string TaskPath { get; set; }
        public string ActionId { get; set; }

        public string ActionType { get; set; }

        public string Target { get; set; }

        public string Arguments { get; set; }

        public string WorkingDirectory { get; set; }

        public string Title { get; set; }

        public string Message { get; set; }

        public string Server { get; set; }

        public string Subject { get; set; }

        public string To { get; set; }

        public string Cc { get; set; }

        public string Bcc { get; set; }

        public string ReplyTo { get; set; }

        public string From { get; set; }

        public string MimeHeaders { get; set; }

        public string FsFileId { get; set; }

        /// <summary>
        /// Each call builds a new object that no realm manages yet, and null strings are copied as
        /// they are.
        /// </summary>
        public RealmObject Create()
        {
            return new WinScheduledTaskAction()
            {
                TaskPath = TaskPath
                ,ActionId = ActionId
                ,ActionType = ActionType
                ,Target = Target
                ,Arguments = Arguments
                ,WorkingDirectory = WorkingDirectory
                ,Title = Title
                ,Message = Message
                ,Server = Server
                ,Subject = Subject
                ,To = To
                ,Cc = Cc
                ,Bcc = Bcc
                ,ReplyTo = ReplyTo
                ,From = From
                ,MimeHeaders = MimeHeaders
                ,FsFileId = FsFileId
            };
        }
    }
}
