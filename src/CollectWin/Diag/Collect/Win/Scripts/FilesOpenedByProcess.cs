/*
 * Records every object handle that each running process has open. For each process it asks
 * OsOpenedObjects for the opened objects and queues one WinProcessFileOpenCache row holding the
 * handle id, object name and owner id. Results are unique per component and database file.
 */
using System;
using System.Diagnostics;
using System.Security.Principal;
using Diag.Database.Models.DalreLin;
using static Diag.Database.Models.DalreLin.SdCmdLog.Enums;
using Diag.Database.Models.Win;
using Diag.Lib;
using Diag.Script;
using Diag.Collect.Win.Api;

namespace Diag.Collect.Win.Scripts
{
    public class FilesOpenedByProcess : DbWriteCmd
    {
        public override string NameSpace => new ObjectName().Namespace;

        public override Unique Unique => Unique.ComponentAndDatabaseFile;

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                foreach (Process process in Process.GetProcesses())
                {
                    foreach (var openedFile in OsOpenedObjects.GetObjectsOpenedBy(process.Id))
                    {
                        // An error while building or queuing a single row is logged and sent to
                        // telemetry, and the loop moves on to the next handle.
                        try
                        {
                            var x = new WinProcessFileOpenCache()
                            {
                                HandleId = openedFile.HandleID,
                                ObjectName = openedFile.Name,
                                OwnerPid = openedFile.OwnerID
                            };
                            Enqueue(x, message);
                        }
                        catch (Exception e)
                        {
                            LogFile.Current.Write(e);
                            e.SendTelemetry(new ObjectName().FullName);
                        }
                    }
                }

                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (Exception e)
            {
                e.LogDatabase(this, new ObjectName(), LogType.Exception);
                return CmdResult.ErrorExceptionReported(e.Message);
            }
        }
    }
}
