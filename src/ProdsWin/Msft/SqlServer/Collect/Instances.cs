/*
 * Records installed SQL Server instances in the database. OnExecute reads every value under the
 * Instance Names\SQL registry key, taking the value name as the instance name and its data as the
 * secondary name, and AddSqlInstance turns each into an instance record, fills edition and version
 * fields from the matching Setup key, and enqueues it.
 */
using System;

using Microsoft.Win32;

using Diag.Database.Models.Msft;
using Diag.Database.Models.Win;
using Diag.Database.Models.DalreLin;

using Diag.Lib;
using Diag.Script;
using Diag.Collect.Win.Api.Registry;

namespace Diag.Collect.Products.Win.Msft.SqlServer.Collect
{
    public class Instances : DbWriteCmd
    {
        public override string NameSpace => new ObjectName().Namespace;

        protected override string InitialTitle => "Collecting Microsoft Sql Server Instances";

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                using (RegKey regKey = new RegKey(OsRedirection.Win, userData.DbConfig.PlatformId, @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Microsoft SQL Server\Instance Names\SQL", false).Open())
                {
                    // Without that key there are no instances to record, and the command ends with
                    // an OK result.
                    if (!regKey.IsPresent) return CmdResult.Ok("No bootstrap logs available");

                    foreach (RegValue regValue in regKey.GetValues(RegistryValueOptions.None))
                    {
                        AddSqlInstance(regValue.Name, regValue.StringValue, userData.DbConfig.PlatformId);
                    }
                }

                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (Exception exception)
            {
                exception.LogDatabase(this);

                return CmdResult.ErrorExceptionReported(exception.Message);
            }

        }

        private void AddSqlInstance(string name, string secondaryName, SdOs.PlatformId platformId)
        {
            MsftSqlInstanceCache cache = new MsftSqlInstanceCache
            {
                Name = name,
                SecondaryName = secondaryName,
            };
            // Setup values are filled before enqueueing; if they cannot be read the record is
            // still enqueued with those fields unset.
            AddSetupValues(cache, platformId);

            Enqueue(cache);
        }



        private void AddSetupValues(MsftSqlInstanceCache instance, SdOs.PlatformId platformId)
        {
            try
            {
                // For a value whose data is B, the key read is
                // HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Microsoft SQL Server\B\Setup.
                string key = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Microsoft SQL Server\" + instance.SecondaryName + @"\Setup";
                using (RegKey regKey = new RegKey(OsRedirection.Win, platformId, key, false).Open())
                {
                    if (!regKey.IsPresent) return;

                    instance.Edition = GetValueStr(regKey, "Edition");
                    instance.EditionType = GetValueStr(regKey, "EditionType");
                    instance.Version = GetValueStr(regKey, "Version");
                }
            }
            catch (Exception exception)
            {
                // Errors are logged here rather than rethrown, so missing setup data for one
                // instance does not stop the others.
                exception.LogDatabase(this);
            }

        }

        /// <summary>
        /// Returns the value's string form, or null when the value is absent, leaving that field
        /// unset.
        /// </summary>
        private string GetValueStr(RegKey regKey, string value)
        {
            RegValue regValue = regKey.GetValue(value, RegistryValueOptions.None);
            if (regValue != null)
            {
                return regValue.StringValue;
            }

            return null;
        }
    }
}
