/*
 * Runs each InfoDoc in turn. For every document whose Execute returns Ok, it serializes the SdDoc
 * into an ArchiveText, adds it to a static queue shared by all instances, and passes the SdInfoTab
 * to Enqueue. FlushQueue later writes the queued archives to the user's Sdz3 file. A failure in
 * one document is logged and the loop moves on; cancellation returns Canceled.
 */
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Document;
using static Diag.ProductName;
using Diag.Reports;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using static Diag.Extensions;
using static Diag.Lib.ExtensionMethods;
using static Diag.Properties;

namespace Diag.Script
{
    public class CreateInfoDocs : DbWriteCmd
    {
        /// <summary>
        /// Dequeues until the queue is empty, so archives added while flushing are also written if
        /// they arrive before the queue runs dry.
        /// </summary>
        public static void FlushQueue(UserData userData)
        {
            while (true)
            {
                if(!_queue.TryDequeue(out ArchiveText archiveText))
                    break;
                userData.Sdz3File.Write(archiveText);
            }
        }

        public List<InfoDoc> InfoDocs { get; set; } = new List<InfoDoc>();

        public override string NameSpace => new Lib.ObjectName().Namespace;
        public override Unique Unique => Unique.Namespace;

        /// <summary>
        /// Used by Cmd.Run as the Message title in place of Title.
        /// </summary>
        protected override string InitialTitle
        {
            get
            {
                string productTitle = Current.UserData.ProductName.GetProductTitle(this.ProductShortName);
                return $"Creating Documents for {productTitle}";
            }
        }

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            string productShortName = null;
            string nameSpace = null;

            try
            {
                foreach (InfoDoc report in InfoDocs)
                {
                    if (report.SdInfoTab != null)
                        LogFile.Current.Write($"SdInfoTab is not NULL");

                    // Records the current document so a logged error names it.
                    nameSpace = report.NameSpace;

                    try
                    {
                        // Only documents whose Execute reports Ok are archived and enqueued.
                        if (report.Execute(userData).Status == Status.Ok)
                        {
                            ArchiveText archive = ScriptLib.Serialize(report.SdDoc, userData, 
                                report.SdInfoTab?.ArchivePath, Display.All);
                            _queue.Enqueue(archive);

                            Enqueue(report.SdInfoTab);
                            report.SdInfoTab = null;
                        }
                        // Cancellation is checked after each document. The inner catch below
                        // handles it before the general Exception catch, so it returns Canceled
                        // instead of being logged.
                        message.CheckCancellation();
                    }
                    catch (OperationCanceledException)
                    {
                        return CmdResult.Canceled();
                    }
                    catch (Exception e)
                    {
                        // Any other per-document error is logged and the loop continues with the
                        // next document.
                        string context = $"SdInfoTab.ProductShortName: {productShortName}, NameSpace: {nameSpace} ";
                        e.LogDatabase(this, new Lib.ObjectName(), context: context);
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
                // Handles failures outside the per-document try; the command then ends with an
                // error result.
                string context = $"SdInfoTab.ProductShortName: {productShortName}, NameSpace: {nameSpace} ";
                e.LogDatabase(this, new Lib.ObjectName(), context: context);
                return CmdResult.ErrorExceptionReported(e.Message);
            }
        }

        /// <summary>
        /// Static, so archives from every instance and thread collect in one queue until FlushQueue
        /// drains it.
        /// </summary>
        private static readonly ConcurrentQueue<ArchiveText> _queue = new ConcurrentQueue<ArchiveText>();
    }
}
