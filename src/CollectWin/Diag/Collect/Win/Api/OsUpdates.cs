/*
 * Lists installed hotfixes from the WMI Win32_QuickFixEngineering class and enqueues one
 * WinOsUpdateCache per entry, naming each from its description and id. Entries are handled one at
 * a time, so a bad entry is logged and counted without stopping the rest. Any failed entry turns
 * the overall status into Error.
 */
using Diag.Database;
using Diag.Database.Models.Win;
using Diag.Lib;
using Diag.Script;
using System;
using System.Management;

using Status = Diag.Script.Status;

namespace Diag.Collect.Win.Api
{
    using Script = Diag.Script;
    public class OsUpdates : DbWriteCmd
    {
        #region Properties

        public override string NameSpace => new ObjectName().Namespace;

        protected override string InitialTitle => "Collecting Os Updates";

        #endregion Properties

        #region Methods

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                // The Ok or Error status from Capture becomes the command result; cancellation
                // raised inside Capture lands in the catch below.
                return new CmdResult(Capture(message), string.Empty);
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            // Catch unanticipated exceptions, log PSS_Security_DiagLog
            catch (Exception ex)
            {
                ex.LogDatabase(this, new ObjectName());
                return CmdResult.ErrorExceptionReported(ex.Message, false);
            }
        }

        /// <summary> Captures the installed OS updates.</summary>
        /// <returns> The capture status.</returns>
        private Status Capture(Message message)
        {
            const string queryString = "SELECT * FROM Win32_QuickFixEngineering";
            var query = new ObjectQuery(queryString);
            var errCnt = 0;
            using (var searcher = new ManagementObjectSearcher(query))
            {
                message.CheckCancellation();
                using (var hotFixItems = searcher.Get())
                {
                    message.CheckCancellation();
                    foreach (ManagementObject hotFix in hotFixItems)
                    {
                        // This check sits outside the per-item try, so cancellation here is not
                        // counted as an item error and reaches OnExecute.
                        message.CheckCancellation();
                        try
                        {
                            // A null HotFixID, Description or InstalledOn makes ToString throw,
                            // and that item goes to the catch instead of the queue.
                            var objHotFix = new WinOsUpdateCache
                            {
                                Id = hotFix["HotFixID"].ToString(),
                                ReleaseType = hotFix["Description"].ToString(),
                                InstalledOn = hotFix["InstalledOn"].ToString()
                            };
                            // For example, Description "Update" and HotFixID "KB100" give "Update
                            // for Microsoft Windows (KB100)".
                            objHotFix.Name =
                                $"{objHotFix.ReleaseType} for Microsoft Windows ({objHotFix.Id})";
                            Enqueue(objHotFix, message);
                        }
                        catch (Exception ex)
                        {
                            // Catch unanticipated exceptions, log PSS_Security_DiagLog
                            ex.LogDatabase(this, new ObjectName());
                            errCnt++;
                        }
                    }
                }
            }
            // Failed entries are not retried, and entries already enqueued stay queued even when
            // Error is returned.
            if (errCnt > 0)
            {
                return Status.Error;
            }

            return Status.Ok;
        }

        #endregion Methods
    }
}
