/*
 * Refreshes the stored agent configuration and queues agent records. OnExecute first requires a
 * loaded StLibC library. It then calls Set on a ClientServer built with the platform's 64-bit flag
 * and copies five of its properties into the first SepAgentConfig inside a Realm write
 * transaction. Next it runs the definition and engine version step. After that, cloud policies,
 * protections and subscriptions are gathered in that order; each reads EpAgentConfig.Current or
 * the settings library and queues its own records through Enqueue. Failures up to the engine
 * version step end the command with an error, while the three later steps only log theirs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib;
using Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib.Cc;
using Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib.Policy;
using Diag.Collect.Products.Win.Sep.Agent.Collect.DefEngineVersions;
using Diag.Collect.Products.Win.Sep.Agent.Config;
using Diag.Database.Models;
using Diag.Database.Models.Sep;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Diag.Script;
using Realms;

namespace Diag.Collect.Products.Win.Sep.Agent.Collect
{
    /// <summary>
    /// Fills the agent config with server connection data, then records engine versions, cloud
    /// policies, protection states and subscriptions.
    /// </summary>
    public class UpdateConfig : DbWriteCmd
    {
        /// <summary>
        /// These two strings are the only values CreateSubscriptions ever writes to
        /// SubscriptionState.
        /// </summary>
        private const string Subscribed = "Subscribed";
        private const string NotSubscribed = "Not subscribed";

        public override string NameSpace => new ObjectName().Namespace;

#pragma warning restore SA1202 // Elements should be ordered by access
        protected override string InitialTitle
        {
            get { return "Updating SepAgentConfig"; }
        }

#pragma warning disable SA1201 // Elements should appear in the correct order
        /// <summary>
        /// The three helpers catch every exception, cancellation included, so Canceled is returned
        /// only when cancellation is raised before them: in Set, in the config update or in the
        /// engine version step.
        /// </summary>
        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                // Without the loaded library none of the later steps can run, so an information
                // log is written and the command still succeeds.
                if (StLibC.Current == null)
                {
                    Enqueue(SdCmdLogCreate.Create(this, new ObjectName(), SdCmdLog.Enums.LogType.Info, $"Unable to load correct StLibCx Dll"));
                    return CmdResult.Ok();
                }

                // Set is called before UpdateSepAgentConfig copies Server, Group, Location,
                // LastConnection and PolicySerialNumber from this object into the stored config.
                var clientServer = new ClientServer(userData.DbConfig.PlatformId.IsWin64());
                clientServer.Set();
                UpdateSepAgentConfig(userData, clientServer);

                // This step is not guarded locally; if it throws, the command ends with an error
                // and the cloud policy, protection and subscription steps are skipped.
                var defEngineVersions = new CreateDefEngineVersions(this);
                defEngineVersions.Create();

                // Each of these three catches its own exceptions, so one failing does not prevent
                // the others.
                AddCloudPolicies(message, userData);
                AddProtections(message, userData);
                CreateSubscriptions(message, userData);
                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (Exception ex)
            {
                ex.LogDatabase(this);
                return CmdResult.ErrorExceptionReported(ex.Message);
            }
        }

        /// <summary>
        /// Updates only the first stored config; if none exists nothing is written.
        /// </summary>
        private void UpdateSepAgentConfig(UserData userData, ClientServer clientServer)
        {
            // The realm is disposed when this block ends, after the write transaction has been
            // committed or discarded.
            using (var realm = userData.DbConfig.GetRealm())
            {
                var sepAgentConfig = realm.All<SepAgentConfig>().FirstOrDefault();
                if (sepAgentConfig == null)
                {
                    return;
                }

                // The fetched config is managed by this realm, so its properties are changed
                // inside the write transaction; if Commit is not reached, disposing the
                // transaction discards the changes.
                using (var transaction = realm.BeginWrite())
                {
                    sepAgentConfig.Server = clientServer.Server;
                    sepAgentConfig.Group = clientServer.Group;
                    sepAgentConfig.Location = clientServer.Location;
                    sepAgentConfig.LastConnection = clientServer.LastConnection;
                    sepAgentConfig.PolicySerialNumber = clientServer.PolicySerialNumber;

                    // Added with update set, so the existing record is overwritten rather than
                    // duplicated.
                    realm.Add(sepAgentConfig, true);
                    transaction.Commit();
                }
            }
        }

        private void AddProtections(Message message, UserData userData)
        {
            try
            {
                // The feature list is read once and searched for each protection; Find returns the
                // first match, so only the first feature with a given IdType is used.
                var sepAgentFeatures = EpAgentConfig.Current.SepAgentFeatures;
                // Each protection object receives FeatureName, EnabledStatus and Error itself, and
                // CreateSepAgentProtection then builds the queued record from those values.
                foreach (var protection in Config.Protection.Protections)
                {
                    // Protections whose feature is not reported by the agent are skipped and
                    // produce no record.
                    var sepAgentFeature = sepAgentFeatures.Find(p => p.IdType == protection.FeatureId);
                    if (sepAgentFeature == null)
                    {
                        continue;
                    }

                    protection.FeatureName = sepAgentFeature.Name;
                    // Enabled status is only queried for installed features; others are marked
                    // NotInstalled without a query.
                    if (!sepAgentFeature.IsInstalled)
                    {
                        // Error is not assigned on this branch, so it keeps whatever value the
                        // protection object already held.
                        protection.EnabledStatus = SepAgentProtection.Enums.EnabledStatusType.NotInstalled;
                    }
                    else
                    {
                        (protection.EnabledStatus, protection.Error) = protection.Enabled.GetEnabledStatus(userData.IpcId, EpAgentConfig.Current.SepAgentConfig.ClientType);
                    }

                    // One record is queued per protection whose feature was found, whether that
                    // feature is installed or not.
                    Enqueue(protection.CreateSepAgentProtection());
                }
            }
            catch (Exception ex)
            {
                // An exception here ends the loop, so protections after the failing one produce no
                // record, yet the command still reports success.
                ex.LogDatabase(this);
            }
        }

        private void CreateSubscriptions(Message message, UserData userData)
        {
            try
            {
                // The first value read from this path is used as a sub-key name, under which the
                // entitlement list is found.
                var ccPath = @"SEP\Settings\Final\LICENSING";
                var licensingCcValuesDto = SepLib.GetCcValues(ccPath);
                // A null or failed licensing read returns quietly, with no subscription records
                // and no log entry.
                if ((licensingCcValuesDto == null) || licensingCcValuesDto.IsError)
                {
                    return;
                }

                // Uses only the first licensing value and the first entitlement list entry (index
                // 0); an empty value list would throw and be caught below.
                var entitlementPath = $"{ccPath}\\{licensingCcValuesDto.CcValues[0].ValueStr}\\EntitlementList\\0\\Entitlement";
                // For a first licensing value X, names are read from
                // SEP\Settings\Final\LICENSING\X\EntitlementList\0\Entitlement, and each name is
                // then a sub-path holding one entitlement's values.
                var entitlementCcNamesDto = SepLib.GetCcNames(entitlementPath);
                if (entitlementCcNamesDto.IsError)
                {
                    return;
                }

                foreach (var name in entitlementCcNamesDto.Names)
                {
                    // Each entitlement's values are fetched separately, one settings call per
                    // name.
                    var valueName = SepLib.GetCcValues($@"{entitlementPath}\{name}");
                    // Entitlements without a readable FeatureName dword are skipped.
                    if (valueName.IsError || !valueName.TryDword("FeatureName", out var featureName))
                    {
                        continue;
                    }

                    // A feature number that does not convert to the enum stays Undefined instead
                    // of failing.
                    var sepAgentSubscriptionFeatureName = SepAgentSubscription.Enums.FeatureName.Undefined;
                    var valueAsEnum = default(SepAgentSubscription.Enums.FeatureName);
                    if (SdConvert.TryChangeType(featureName, out valueAsEnum))
                    {
                        sepAgentSubscriptionFeatureName = valueAsEnum;
                    }

                    // SubscriptionName is derived from the feature enum, so a number that did not
                    // convert gets the name returned for Undefined.
                    var sepAgentSubscription = new SepAgentSubscriptionCache
                    {
                        FeatureName = sepAgentSubscriptionFeatureName.ToString(),
                        SubscriptionName = Database.Models.Sep.SepAgentSubscription.GetName(sepAgentSubscriptionFeatureName)
                    };

                    if (valueName.TryString("ServiceEndDate", out var serviceEndDate))
                    {
                        sepAgentSubscription.ServiceEndDate = serviceEndDate;
                    }

                    // A missing or unconvertible state counts as not subscribed; only a recognised
                    // state other than NotFound counts as subscribed.
                    if (valueName.TryDword("State", out var state))
                    {
                        var stateType = default(SepAgentSubscription.Enums.StateType);
                        // For example, a State dword that converts to NotFound gives State
                        // "NotFound" and "Not subscribed"; any other convertible value gives its
                        // enum name and "Subscribed".
                        if (SdConvert.TryChangeType(state, out stateType))
                        {
                            sepAgentSubscription.State = stateType.ToString();
                            sepAgentSubscription.SubscriptionState = stateType == SepAgentSubscription.Enums.StateType.NotFound ? NotSubscribed : Subscribed;
                        }
                        else
                        {
                            sepAgentSubscription.SubscriptionState = NotSubscribed;
                        }
                    }
                    else
                    {
                        sepAgentSubscription.SubscriptionState = NotSubscribed;
                    }

                    // With no end date, NotFound shows "-" and any other state shows "Perpetual";
                    // a present end date is shown as is.
                    sepAgentSubscription.SubscriptionServiceEndDate = sepAgentSubscription.ServiceEndDate.IsNullOrEmpty()
                        ? sepAgentSubscription.StateType == SepAgentSubscription.Enums.StateType.NotFound ? "-" : "Perpetual"
                        : sepAgentSubscription.ServiceEndDate;

                    // License is set only when a Type dword exists and converts to the enum;
                    // otherwise it is left unassigned.
                    var licenseType = default(SepAgentSubscription.Enums.LicenseType);
                    if (valueName.TryDword("Type", out var type) &&
                        SdConvert.TryChangeType(type, out licenseType))
                    {
                        sepAgentSubscription.License = licenseType.ToString();
                    }

                    // One cache record is queued per entitlement that had a readable FeatureName
                    // dword.
                    Enqueue(sepAgentSubscription);
                }
            }
            catch (Exception ex)
            {
                // Records queued before an exception stay queued; the remaining entitlements are
                // skipped, and the command still reports success.
                ex.LogDatabase(this);
            }
        }

        private void AddCloudPolicies(Message message, UserData userData)
        {
            try
            {
                // Cloud policies exist only for cloud-enrolled agents.
                if (!EpAgentConfig.Current.SepAgentConfig.IsCloudEnrolled)
                {
                    return;
                }

                // The flag passed is true for non-64-bit platforms.
                CloudPoliciesDto cloudPoliciesDto = CloudPolicy.Create(!userData.DbConfig.PlatformId.IsWin64());
                // A null or not-ok result is written to the log file rather than the database log,
                // and nothing is queued, not even the view.
                if ((cloudPoliciesDto == null) || !cloudPoliciesDto.IsOk)
                {
                    LogFile.Current.Write("AddCloudPolicies has no policies");
                    return;
                }

                // The view is queued once, before the policies it displays.
                Enqueue(CloudPolicies.AsSdView(SdCmdId));

                // Each policy's JSON is encrypted with the user's key before queuing, which
                // matches the view's Json column being flagged IsEncrypted.
                var encryptionKey = userData.EncryptionKey;
                foreach (var cloudPolicyDto in cloudPoliciesDto.CloudPolicies)
                {
                    var sepAgentCloudPolicy = new SepAgentCloudPolicyCache()
                    {
                        Name = cloudPolicyDto.Name,
                        Version = cloudPolicyDto.Version,
                        Received = cloudPolicyDto.Received,
                        Json = encryptionKey.Encrypt(cloudPolicyDto.Json)
                    };
                    Enqueue(sepAgentCloudPolicy);
                }
            }
            catch (Exception ex)
            {
                ex.LogDatabase(this);
            }
        }

        /// <summary>
        /// A new view is built on every read; the grid queries the SepAgentCloudPolicy type, and
        /// its four columns match the fields set on each queued cache object.
        /// </summary>
        private ViewDbDataGrid CloudPolicies
        {
            get
            {
                var view = new ViewDbDataGrid(@"Applications\Endpoint Protection\Agent\Cloud Policies\Json")
                {
                    DbQuery = new Seltabex.Database.DbRealmQuery(typeof(Database.Models.Sep.SepAgentCloudPolicy))
                    {
                        Columns = new List<Database.DbColumn>
                        {
                            new Database.DbColumn("Name"),
                            new Database.DbColumn("Version"),
                            new Database.DbColumn("Received"),
                            new Database.DbColumn("Json")
                            {
                                IsEncrypted = true
                            }
                        }
                    },
                    HasEncryptedColumns = true
                };
                return view;
            }
        }
    }
}
