/*
 * Wraps one task-scheduler folder and the record stored for it. The ITaskScheduler constructor
 * builds a legacy root: its task list is filled at once and its subfolder list is empty. The
 * ITaskFolder constructor keeps the COM folder and loads subfolders and tasks only on the first
 * GetSubfolders or GetTasks call. Store queues only the folder record with its path and parent
 * path; tasks and subfolders must be stored through their own objects.
 */
using Diag.Collect.Win.Api.Com;
using Diag.Database.Models.Win;
using System.Collections.Generic;
namespace Diag.Collect.Win.Api.ScheduledTask
{
    internal class FolderCom : SdCom
    {
        private List<FolderCom> _folders;
        private List<TaskCom> _tasks;

        /// <summary>
        /// Stays null for the legacy root, which is why the lazy fills below do nothing for it.
        /// </summary>
        private ITaskFolder itf = null;

        private WinScheduledTaskCache _folder = new WinScheduledTaskCache();

        public FolderCom( ITaskScheduler task_scheduler_1 )
        {
            _folder.Path = @"\";
            _folders = new List<FolderCom>();
            FillTasks( task_scheduler_1 );
        }

        public FolderCom( ITaskFolder folder )
        {
            itf = folder;
            _folder.Path = folder.Path;
            _folder.ParentPath = GetParentFromPath( _folder.Path );
        }

        /// <summary>
        /// Examples: "\A\B" has its last slash at 2 and gives "\A"; "\A" has its last slash at 0
        /// and gives "\"; "\" gives "\". A path with no backslash gives -1 and also maps to "\".
        /// </summary>
        internal static string GetParentFromPath( string path )
        {
            int last_slash = path.LastIndexOf( '\\' );
            if( last_slash < 1 )
                return @"\"; // this is the root node
            return path.Substring( 0, last_slash );
        }

        public List<FolderCom> GetSubfolders()
        {
            // The list is built only once. If enumeration throws part way through, the folders
            // added before the error are kept and are not fetched again.
            if( _folders == null )
                FillFolders();
            return _folders;
        }

        public List<TaskCom> GetTasks()
        {
            if( _tasks == null )
                FillTasks();
            return _tasks;
        }

        private void FillFolders()
        {
            if( itf != null )
            {
                _folders = new List<FolderCom>();
                try
                {
                    foreach( ITaskFolder dir in itf.GetFolders( 0 ) )
                    {
                        _folders.Add( new FolderCom( dir ) );
                    }
                }
                catch
                {
                }
            }
        }

        private void FillTasks()
        {
            if( itf != null )
            {
                _tasks = new List<TaskCom>();
                try
                {
                    // TaskEnumFlags.Hidden makes the enumeration include hidden tasks as well.
                    foreach( IRegisteredTask it in itf.GetTasks( TaskEnumFlags.Hidden ) )
                    {
                        _tasks.Add( new TaskCom( it ) );
                    }
                }
                catch
                {
                }
            }
        }

        private void FillTasks( ITaskScheduler scheduler )
        {
            _tasks = new List<TaskCom>();
            try
            {
                // A failure here or during enumeration leaves the tasks already added, and the
                // root is still returned with the partial list.
                IEnumWorkItems enumerator = scheduler.Enum();
                if( enumerator != null )
                {
                    foreach( string name in GetStrings( enumerator.Next ) )
                    {
                        _tasks.Add( new TaskCom( scheduler, name ) );
                    }
                }
            }
            catch
            {
            }
        }

        public void Store( ScheduledTasks scheduledTasks )
        {
            scheduledTasks.RealmObjects.Enqueue( _folder );
        }
    }
}
