/*
 * Copies the environment variables of one scope (machine, user or process) into the database queue
 * as variable records and directory map records under the MsftOs product. Add enumerates the
 * variables, builds a "{target}.{name}" key for each and enqueues both records with the same
 * Environment group id, which the SdView grid filters on to list them. For the process scope it
 * also pairs USERNAME and LOGONSERVER into one User.LoggedOn record. When asked, it first enqueues
 * that grid view.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Diag.Database;
using Diag.Database.Models.DalreLin;

using Diag.Lib;
using Diag.Script;
using Seltabex.Database;

namespace Diag.Collect.Products.Win.Msft.Os
{
    internal class DosEnvironment : ForInitProductSdMaps
    {
        private const string GroupType = "Environment";
        private const string Source = "ProdsWin.DosEnvironment";
        private readonly EnvironmentVariableTarget _target;
        /// <summary>
        /// When true, Add enqueues the environment grid view before any variable; MsftOs sets it
        /// only for the Machine instance, so the view is queued once across the three scopes.
        /// </summary>
        private readonly bool _isViewInserted;

        public DosEnvironment(EnvironmentVariableTarget target, bool isViewInserted)
        {
            _target = target;
            _isViewInserted = isViewInserted;
        }

        internal override void Add(UserData userData)
        {
            try
            {
                if (_isViewInserted)
                {
                    userData.DbConfig.Enqueue(SdView.AsSdView());
                }

                string userName = string.Empty;
                string logonServer = string.Empty;
                // Source tag stored on every record so each entry can be traced to this collector
                // and its scope.
                string source = $"{Source}.${_target}";

                foreach (DictionaryEntry var in Environment.GetEnvironmentVariables(_target))
                {
                    try
                    {
                        // USERNAME and LOGONSERVER can arrive in any order, so each is remembered
                        // until both have been seen; the comparison is case-sensitive, so keys
                        // spelled in another case are not matched.
                        if (_target == EnvironmentVariableTarget.Process)
                        {
                            if (var.Key.ToString().Equals("USERNAME")) userName = var.Value.ToString();
                            else if (var.Key.ToString().Equals("LOGONSERVER")) logonServer = var.Value.ToString();

                            if (!userName.IsNullOrEmpty() && !logonServer.IsNullOrEmpty())
                            {
                                const string userKeyName = "User.LoggedOn";
                                // With LOGONSERVER \\DC1 and USERNAME bob, the stored value
                                // becomes \\DC1\bob.
                                SdVarCache sdVar = new SdVarCache
                                {
                                    Id = SdVar.CreateId(ProductName.ProductShortName.MsftOs, userKeyName),
                                    ProductShortNameStr = ProductName.ProductShortName.MsftOs.ToString(),
                                    Name = userKeyName,
                                    Value = logonServer + "\\" + userName,
                                    ValueType = "String",
                                    GroupType = SdVar.CreateId(ProductName.ProductShortName.MsftOs, GroupType),
                                    Source = source,
                                };
                                userData.DbConfig.Enqueue(sdVar);

                                // Both are cleared once the record is enqueued so the same pair
                                // does not produce another User.LoggedOn record on the variables
                                // that follow.
                                userName = logonServer = string.Empty;
                            }

                        }

                        // Prefixing the scope keeps ids distinct when the same name exists at
                        // several levels, e.g. Machine.PATH and User.PATH.
                        string diagKey = $"{_target}.{var.Key}";

                        SdVarCache sdVarCache = new SdVarCache
                        {
                            Id = SdVar.CreateId(ProductName.ProductShortName.MsftOs, diagKey),
                            ProductShortNameStr = ProductName.ProductShortName.MsftOs.ToString(),
                            Name = var.Key.ToString(),
                            Value = var.Value.ToString(),
                            ValueType = "String",
                            GroupType = SdVar.CreateId(ProductName.ProductShortName.MsftOs, GroupType),
                            Source = source,
                        };
                        userData.DbConfig.Enqueue(sdVarCache);

                        // Every variable is also registered as a Dir map under the same scoped
                        // key, whatever its value holds.
                        userData.DbConfig.Enqueue(new SdMapCache
                        {
                            Id = SdMap.CreateId(ProductName.ProductShortName.MsftOs, SdMap.Enums.MapType.Dir, $"{_target}.{var.Key}"),
                            Name = var.Key.ToString(),
                            Value = var.Value.ToString(),
                            ProductShortNameStr = ProductName.ProductShortName.MsftOs.ToString(),
                            MapTypeStr = SdMap.Enums.MapType.Dir.ToString(),
                            Source = source
                        });
                    }
                    catch (Exception exception)
                    {
                        // A failure on one variable is logged and the loop goes on with the rest.
                        LogFile.Current.Write(exception);
                    }
                }
            }
            catch (Exception exception)
            {
                LogFile.Current.Write(exception);
            }
        }

        /// <summary>
        /// Builds a grid at Os\Variables\Environment showing Id, Name and Value of every SdVar
        /// whose GroupType equals the Environment group id used in Add, which also includes the
        /// User.LoggedOn record.
        /// </summary>
        private ViewDbDataGrid SdView
        {
            get
            {
                ViewDbDataGrid view = new ViewDbDataGrid(@"Os\Variables\Environment")
                {
                    DbQuery = new DbRealmQuery(typeof(SdVar))
                    {
                        Columns = new List<DbColumn>
                        {
                            new DbColumn("Id"),
                            new DbColumn("Name"),
                            new DbColumn("Value"),
                        },
                        IsFiltered = true,
                        Where = $"GroupType == '{SdVar.CreateId(ProductName.ProductShortName.MsftOs, GroupType)}'",
                    }
                };

                return view;
            }
        }
    }
}
