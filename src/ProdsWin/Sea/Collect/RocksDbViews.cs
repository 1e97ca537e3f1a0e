/*
 * For each view in ViewRocksDbs, the view's folder is expanded through the map, and the view's
 * cache entry is enqueued when one of those expansions exists on disk. The list must be filled
 * before execution; an empty list returns Ok with nothing queued. Cancellation returns Canceled,
 * and any other exception is logged to the database and returned as an error.
 */
using System;
using Diag.Collect.Win.Lib;
using System.Collections.Generic;
using Diag.Script;
using Diag.Lib;
using Diag.Database.Models.DalreLin;
using static Diag.Database.Models.DalreLin.SdCmdLog;
using System.IO;

namespace Diag.Collect.Products.Win.Sea.Collect
{
    // Add the SEAW RocksDb Views
    public class RocksDbViews : DbWriteCmd
    {
        public override string NameSpace
        {
            get { return new ObjectName().Namespace; }
        }

        public override Unique Unique
        {
            get { return Unique.Execute; }
        }

        /// <summary>
        /// Starts as an empty list, so leaving it unset runs without a null check.
        /// </summary>
        public List<ViewRocksDb> ViewRocksDbs { get; set; } = new List<ViewRocksDb>();

        protected override string InitialTitle
        {
            get
            {
                return "Adding RocksDb View(s)";
            }
        }

        /// <summary>
        /// Each expansion of a view's folder is checked in turn: the view is added once, for the
        /// first expansion that exists, and is dropped only if none of them exists.
        /// </summary>
        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                FromSdMap fromSdMap = new FromSdMap();
                foreach (ViewRocksDb viewRocksDb in ViewRocksDbs)
                {
                    // One entry can expand to several folders; only whether each folder exists is
                    // checked, not what it holds.
                    foreach (string expanded in fromSdMap.From(viewRocksDb.Dir))
                    {
                        if (!Directory.Exists(expanded))
                        {
                            continue;
                        }
                        SdViewCache sdView = viewRocksDb.AsSdView();
                        Enqueue(sdView);
                        break;
                    }
                }

                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (Exception ex)
            {
                // The exception is recorded before its message becomes the error result.
                ex.LogDatabase(this);
                return CmdResult.Error(ex.Message, true);
            }
        }
    }
}
