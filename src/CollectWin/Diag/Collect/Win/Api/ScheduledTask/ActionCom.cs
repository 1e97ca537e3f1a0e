/*
 * Builds one WinScheduledTaskActionCache record for a scheduled task's action. The source is
 * either a legacy ITask work item, which is always recorded as a program to run, or an IAction,
 * whose reported type decides which properties are read. Every COM property read has its own
 * try/catch, so a property that fails to read leaves that one field empty or unset instead of
 * losing the whole record. Store then queues the filled record on the ScheduledTasks RealmObjects
 * queue, where it waits with the other collected objects.
 */
using Diag.Collect.Win.Api.Com;
using Diag.Database.Models.Win;

namespace Diag.Collect.Win.Api.ScheduledTask
{
    internal class ActionCom : SdCom
    {
        /// <summary>
        /// The record is created along with the object, so the constructors only fill its
        /// properties and Store only hands it on.
        /// </summary>
        public WinScheduledTaskActionCache Action { get; } = new WinScheduledTaskActionCache();

        internal ActionCom(string taskPath, ITask task)
        {
            Action.TaskPath = taskPath;
            // A legacy ITask item carries only a program, its parameters and a working directory,
            // so the action type is set here rather than read from the item.
            Action.ActionType = TaskActionType.Exec.ToString(); // "run a program"
            try
            {
                // Each legacy property falls back to an empty string on failure, so later reads
                // still run and the record never holds a stale value.
                Action.Target = task.ApplicationName;
            }
            catch
            {
                Action.Target = string.Empty;
            }
            try
            {
                Action.Arguments = task.Parameters;
            }
            catch
            {
                Action.Arguments = string.Empty;
            }
            try
            {
                Action.WorkingDirectory = task.WorkingDirectory;
            }
            catch
            {
                Action.WorkingDirectory = string.Empty;
            }
        }

        internal ActionCom(string taskPath, IAction action)
        {
            Action.TaskPath = taskPath;
            try
            {
                // Failing to read the Id leaves ActionId empty, but the rest of the action is
                // still collected.
                Action.ActionId = action.Id;
            }
            catch
            {
                Action.ActionId = string.Empty;
            }

            TaskActionType type;
            try
            {
                type = action.Type;
            }
            catch
            {
                // -1 matches no case in the switch below, so only TaskPath, ActionId and
                // ActionType are filled. ActionType becomes "-1", because ToString on an undefined
                // enum value prints the number.
                type = (TaskActionType)(-1);
            }
            Action.ActionType = type.ToString();

            // This outer catch covers the interface casts, which throw when the object does not
            // implement the interface for its reported type. The empty inner catches leave a field
            // at its initial value, unlike the legacy constructor, which writes empty strings.
            try
            {
                switch (type)
                {
                    case TaskActionType.ComHandler:
                        IComHandlerAction comAction = (IComHandlerAction)action;
                        try
                        {
                            Action.Target = comAction.ClassId;
                        }
                        catch
                        {

                        }
                        try
                        {
                            Action.Arguments = comAction.Data;
                        }
                        catch
                        {

                        }
                        break;
                    case TaskActionType.Exec:
                        IExecAction execAction = (IExecAction)action;
                        try
                        {
                            Action.Target = execAction.Path;
                        }
                        catch
                        {

                        }
                        try
                        {
                            Action.Arguments = execAction.Arguments;
                        }
                        catch
                        {

                        }
                        try
                        {
                            Action.WorkingDirectory = execAction.WorkingDirectory;
                        }
                        catch
                        {

                        }
                        break;
                    case TaskActionType.SendEmail:
                        IEmailAction emailAction = (IEmailAction)action;
                        try
                        {
                            Action.Server = emailAction.Server;
                        }
                        catch
                        {

                        }
                        try
                        {
                            Action.Subject = emailAction.Subject;
                        }
                        catch
                        {

                        }
                        try
                        {
                            Action.To = emailAction.To;
                        }
                        catch
                        {

                        }
                        try
                        {
                            Action.Cc = emailAction.Cc;
                        }
                        catch
                        {

                        }
                        try
                        {
                            Action.Bcc = emailAction.Bcc;
                        }
                        catch
                        {

                        }
                        try
                        {
                            Action.ReplyTo = emailAction.ReplyTo;
                        }
                        catch
                        {

                        }
                        try
                        {
                            Action.From = emailAction.From;
                        }
                        catch
                        {

                        }
                        try
                        {
                            // All header fields are flattened into one text value by ConvertMap.
                            Action.MimeHeaders = ConvertMap(emailAction.HeaderFields);
                        }
                        catch
                        {

                        }
                        try
                        {
                            // Message holds the email body here and the dialog text for
                            // ShowMessage actions, so the two share one column.
                            Action.Message = emailAction.Body;
                        }
                        catch
                        {

                        }
                        break;
                    case TaskActionType.ShowMessage:
                        IShowMessageAction messageAction = (IShowMessageAction)action;
                        try
                        {
                            Action.Title = messageAction.Title;
                        }
                        catch
                        {

                        }
                        try
                        {
                            Action.Message = messageAction.MessageBody;
                        }
                        catch
                        {

                        }
                        break;
                }
            }
            catch
            {
            }
        }

        internal void Store(ScheduledTasks scheduledTasks)
        {
            // This only queues the record; nothing is written until the queue is processed
            // elsewhere.
            scheduledTasks.RealmObjects.Enqueue(Action);
        }

        /// <summary>
        /// Each pair is prefixed with "\n" and the first character is dropped at the end. For
        /// example, pairs (X-A,1) and (X-B,2) give "\nX-A: 1\nX-B: 2", which returns as "X-A:
        /// 1\nX-B: 2". An empty map returns "".
        /// </summary>
        private string ConvertMap(ITaskNamedValueCollection map)
        {
            string mimeHeaders = "";
            foreach (ITaskNamedValuePair p in map)
            {
                mimeHeaders += "\n" + p.Name + ": " + p.Value;
            }
            return mimeHeaders.Substring(mimeHeaders.Length > 0 ? 1 : 0);
        }
    }
}
