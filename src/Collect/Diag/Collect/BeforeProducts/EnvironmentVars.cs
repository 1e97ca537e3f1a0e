/*
 * Reads environment variables from the Machine, User and Process scopes and enqueues each one as
 * an SdVarCache record, then enqueues a data-grid view over SdVar at OS\Variables with Name, Value
 * and Type columns. OnExecute decides from the config's platform id whether the host is Windows.
 * On Windows, the Process scope also yields one combined "Process.User.LoggedOn" record built from
 * LOGONSERVER and USERNAME. Cancellation ends the current scope and skips the rest, while any
 * other error on one variable skips only that variable.
 */
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Diag.Script;
using Seltabex.Database;
using System;
using System.Collections;
using System.Collections.Generic;
using static Diag.ProductName;

namespace Diag.Collect.BeforeProducts
{
    public class EnvironmentVars : DbWriteCmd
    {
        /// <summary>
        /// The list order sets the enqueue order: Machine first, then User, then Process.
        /// </summary>
        readonly List<EnvironmentVariableTarget> _environments = new List<EnvironmentVariableTarget>()
        {
            EnvironmentVariableTarget.Machine, EnvironmentVariableTarget.User, EnvironmentVariableTarget.Process
        };

        public override string NameSpace => new ObjectName().Namespace;
        /// <summary>
        /// Every record shares this group, made of the DalreLin short name followed by ".Var".
        /// </summary>
        static private string GroupType = string.Format("{0}.Var", ProductShortName.DalreLin);

        /// <summary>
        /// A new view object is built on each access.
        /// </summary>
        static View View => new ViewDbDataGrid(@"OS\Variables")
        {
            DbQuery = new DbRealmQuery(typeof(SdVar))
            {
                Columns = new List<DbColumn>()
                {
                    new DbColumn("Name", "Name", true),
                    new DbColumn("Value", "Value", true),
                    new DbColumn("Type", "Type", true)
                },
            }
        };

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            var isWin = SdOs.HasOsFlag(userData.DbConfig.PlatformId, SdOs.PlatformId.Win);
            var ret = Write(message, isWin);

            // The view is enqueued even when Write returned a canceled result.
            Enqueue(View.AsSdView(SdCmdId));

            return ret;
        }

        CmdResult Write(Message message, bool isWin)
        {
            foreach (var target in _environments)
            {
                // The first canceled scope ends the loop, so later scopes are never read.
                if (WriteVars(target, message, isWin) == Status.Canceled)
                    return CmdResult.Canceled();
            }

            return CmdResult.Ok();
        }

        /// <summary>
        /// Write SdVar objs to cache queue.
        /// </summary>
        Status WriteVars(EnvironmentVariableTarget target, Message message, bool isWin)
        {
            // These live outside the loop so the pair can come from two different entries, in
            // whatever order the dictionary yields them.
            var username = string.Empty;
            var domain = string.Empty;
            foreach (DictionaryEntry envVar in Environment.GetEnvironmentVariables(target))
            {
                try
                {
                    // Checked once per variable. The OperationCanceledException it throws becomes
                    // Status.Canceled below, and any other exception only skips this variable.
                    message.CheckCancellation();

                    if (target == EnvironmentVariableTarget.Process && isWin)
                    {
                        // we need the combination of username and domain
                        if (envVar.Key.ToString().Equals(@"USERNAME"))
                            username = envVar.Value.ToString();
                        else if (envVar.Key.ToString().Equals(@"LOGONSERVER"))
                            domain = envVar.Value.ToString();

                        // For example, domain "SRV" and username "ann" give the Value "SRV\ann".
                        if (!username.IsNullOrEmpty() && !domain.IsNullOrEmpty())
                        {
                            var name = string.Format("{0}.User.LoggedOn", target);
                            var sdVar = new SdVarCache()
                            {
                                Id = SdVar.CreateId(ProductShortName.DalreLin, name),
                                ProductShortNameStr = ProductShortName.DalreLin.ToString(),
                                Name = name,
                                Value = $@"{domain}\{username}",
                                ValueType = "String",
                                GroupType = GroupType,
                                Source = NameSpace
                            };

                            Enqueue(sdVar);

                            // Reset
                            username = string.Empty;
                            // Clearing both values emits the record once per pair rather than
                            // again for each later variable.
                            domain = string.Empty;
                        }
                    }

                    // For example, Machine and "PATH" give "Machine.PATH". The Id is derived from
                    // this name.
                    var envVarName = string.Format("{0}.{1}", target, envVar.Key);

                    var sdVarCache = new SdVarCache()
                    {
                        Id = SdVar.CreateId(ProductShortName.DalreLin, envVarName),
                        ProductShortNameStr = ProductShortName.DalreLin.ToString(),
                        Name = envVarName,
                        Value = envVar.Value.ToString(),
                        ValueType = "String",
                        GroupType = GroupType,
                        Source = NameSpace
                    };

                    // USERNAME and LOGONSERVER are also enqueued as ordinary records here, besides
                    // the combined one.
                    Enqueue(sdVarCache);
                }
                catch (OperationCanceledException)
                {
                    return Status.Canceled;
                }
                catch
                {
                    // ignore
                }
            }

            return Status.Ok;
        }
    }
}
