using System.Collections.Generic;
using Diag.Collect.Script;
using Diag.Collect.Win.Api.Registry;
using Diag.Database;
using Diag.Database.Models.Win;
using Diag.Lib;
using Diag.Script;
using static Diag.Database.Models.DalreLin.SdCmdLog;
using static Diag.Database.Models.DalreLin.SdCmdLog.Enums;
using Diag.Collect.Win.Lib;

namespace Diag.Collect.Win.Scripts
{
    /// <summary>
    /// Collects a list of named registry values, each from its own key and registry view.
    /// </summary>
    public sealed class RegKeyAndValue : DbWriteCmd
    {
        public override string NameSpace => new ObjectName().Namespace;

        /// <summary>
        /// When IsUniqueByComponent is false, uniqueness is by database file alone, so only one run
        /// per file is allowed.
        /// </summary>
        public override Unique Unique => IsUniqueByComponent ? Unique.ComponentAndDatabaseFile : Unique.DatabaseFile;

        /// <summary>
        /// If false this script is part of the SEP databag so it is collected while downloading
        /// the SEP Databag. By default, it is collected downloads.
        /// </summary>
        public bool IsUniqueByComponent { get; set; }

        /// <summary>
        /// Registry keys and the values to collect when they are present.
        /// </summary>
        public List<RegKeyValue> Values { get; set; } = new List<RegKeyValue>();

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            var cReg = new CollectRegKeyAndValue(userData.DbConfig.PlatformId, message, this);

            try
            {
                // Values are collected in list order; an empty list returns Ok with nothing
                // collected.
                foreach (var x in Values)
                {
                    // Cancellation is checked before each value so a long list can be stopped
                    // between entries.
                    message.CheckCancellation();
                    // A Canceled status from the collector stops the loop at once; other statuses
                    // do not stop later values.
                    if (cReg.Collect(x.Key, x.Value, x.OsRedirection, message, userData.DbConfig.PlatformId) == Status.Canceled)
                        return CmdResult.Canceled();
                }

                return CmdResult.Ok();
            }
            catch (System.OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (System.Exception e)
            {
                e.LogDatabase(this, new ObjectName(), LogType.Exception);
                return CmdResult.ErrorExceptionReported(e.Message);
            }
        }
    }
}
