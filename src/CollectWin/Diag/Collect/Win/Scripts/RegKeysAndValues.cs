using System;
using Diag.Collect.Script;
using Diag.Collect.Win.Api;
using Diag.Collect.Win.Api.Registry;
using Diag.Database;
using static Diag.Database.Models.DalreLin.SdCmdLog;
using static Diag.Database.Models.DalreLin.SdCmdLog.Enums;
using Diag.Database.Models.Win;
using Diag.Lib;
using Diag.Script;

namespace Diag.Collect.Win.Scripts
{
    /// <summary>
    /// This class collects data from a specified registry key. Sub keys are collected recursively
    /// and sub keys values collected as well
    /// </summary>
    public sealed class RegKeysAndValues : DbWriteCmd
    {
        public override string NameSpace => new ObjectName().Namespace;

        public override Unique Unique => IsUniqueByComponent ? Unique.ComponentAndDatabaseFile : Unique.DatabaseFile;

        /// <summary>
        /// If false this script is part of the SEP databag so it is collected while downloading
        /// the SEP Databag. By default, it is collected downloads.
        /// </summary>
        public bool IsUniqueByComponent { get; set; }

        /// <summary>
        /// Registry key to collect.
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// By default the sub keys of the registry key are collected. This property should be set to false if sub
        /// keys are not desired.
        /// </summary>
        public bool IsSubKeysCollected { get; set; } = true;

        /// <summary>
        /// Registry key operating system view redirection.
        /// </summary>
        public OsRedirection OsRedirection { get; set; }

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                // The collector is built inside the try block, so a failure while constructing it
                // is logged and reported like any other exception.
                var cReg = new CollectRegKeysAndValues(userData.DbConfig.PlatformId, message, this)
                {
                    Key = Key,
                    IsSubKeysCollected = IsSubKeysCollected,
                    OsRedirection = OsRedirection
                };

                var result = cReg.Collect();
                // The collector's own status and message are passed back unchanged.
                return new CmdResult(result.Status, result.StatusMessage);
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
