using System;
using Diag.Database;
using Diag.Lib;
using Diag.Script;

namespace Diag.Collect.Win.Api.ScheduledTask
{
    /// <summary>
    /// Collects the scheduled tasks: every folder, task, trigger and action, read through Task
    /// Scheduler 2.0 or, where that cannot be reached, Task Scheduler 1.0 (ScheduledTasksCom).
    /// </summary>
    public class ScheduledTasks : DbWriteCmd
    {
        public override string NameSpace => new ObjectName().Namespace;

        protected override string InitialTitle => "Collecting Scheduled Tasks";

        /// <summary>Where TaskCom, TriggerCom, ActionCom and FolderCom put what they read.</summary>
        public IDbQueue RealmObjects => this;

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                var com = new ScheduledTasksCom();
                if (com.m_root == null)
                    return CmdResult.Error();

                Store(com.m_root, message);
                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (Exception e)
            {
                e.LogDatabase(this);
                return CmdResult.ErrorExceptionReported(e.Message);
            }
        }

        private void Store(FolderCom folder, Message message)
        {
            message.CheckCancellation();
            folder.Store(this);

            var tasks = folder.GetTasks();
            if (tasks != null)
                foreach (var task in tasks)
                {
                    message.CheckCancellation();
                    task.Store(this, message);
                }

            var folders = folder.GetSubfolders();
            if (folders != null)
                foreach (var sub in folders)
                    Store(sub, message);
        }
    }
}
