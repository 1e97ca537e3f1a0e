/*
 * Connects to the Windows task scheduler and sets m_root to the root FolderCom, from which folders
 * and tasks are walked. It tries the 2.0 service first and falls back to the legacy 1.0 interface
 * only when the 2.0 attempt throws. A failed 2.0 connection or a GetFolder timeout leaves m_root
 * null without trying 1.0, and a null m_root means no scheduled tasks are collected.
 */
using System;
using System.Threading.Tasks;
namespace Diag.Collect.Win.Api.ScheduledTask
{
    public class ScheduledTasksCom : Com.SdCom
    {
        private ITaskScheduler scheduler1 = null;
        private ITaskService scheduler2 = null;

        internal FolderCom m_root { get; private set; }

        public ScheduledTasksCom()
        {
            try
            {
                scheduler2 = TaskScheduler2.GetInstance();
                LogFile.Current.Write( "Got instance of Task Scheduler 2.0 successfully" );
                LogFile.Current.Write( "Connecting to the Task Scheduler 2.0 instance." );
                // Null arguments connect to the local computer as the current user.
                scheduler2.Connect( null, null, null, null );
                if( scheduler2.Connected )
                {
                    LogFile.Current.Write( "Successfully connected to the Task Scheuler 2.0 instance" );
                    // GetFolder runs on a worker thread so the wait below can bound it. If the
                    // call throws, Wait rethrows it as an AggregateException, which the outer
                    // catch turns into the 1.0 fallback.
                    var task = Task.Run( () => { return scheduler2.GetFolder( @"\" ); } );
                    if( task.Wait( TimeSpan.FromSeconds( 30 ) ) ) // GetFolder never times out, so just ignoring it
                    {
                        m_root = new FolderCom( task.Result );
                    }
                    else
                    {
                        // The worker thread is not stopped; if it ever finishes, its result is
                        // never used.
                        LogFile.Current.Write( "Timeout: Task Scheduler 2.0 GetFolder call hung. Scheduled tasks will not be collected." );
                        scheduler2 = null;
                        m_root = null;
                    }
                    
                }
                else
                {
                    LogFile.Current.Write( "Failed connection to the Task Scheuler 2.0 instance. Scheduled tasks will not be collected." );
                    scheduler2 = null;
                    m_root = null;
                }
            }
            catch
            {
                scheduler2 = null;
                try
                {
                    // Reached for any exception from the 2.0 path, including the connect call
                    // itself.
                    scheduler1 = TaskScheduler.GetInstance();
                    m_root = new FolderCom( scheduler1 );
                }
                catch
                {
                    scheduler1 = null;
                    m_root = null;
                }
            }
        }
    }
}
