/*
 * Reports which Device Guard security services are running and whether virtualization-based
 * security is running and enforced, as pairs of string and bool variables. OnExecute first calls
 * GetDeviceGuard, which reads the first Win32_DeviceGuard WMI object into three fields, then
 * SetDeviceGuard, which turns those fields into variables through EnqueueWinVars. When the WMI
 * class or namespace does not exist, IsNotPresent writes the same variable names with every flag
 * false and the command still succeeds. Other failures are logged and reported as errors.
 */
using System;
using System.Collections.Generic;
using System.Management;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Diag.Script;

namespace Diag.Collect.Win.Api
{
    public class OsDeviceGuard : DbWriteCmd
    {
        const Diag.ProductName.ProductShortName _productShortName = Diag.ProductName.ProductShortName.MsftOs;
        uint[] _securityServicesRunning;
        uint _virtualizationBasedSecurityStatus;
        uint _usermodeCodeIntegrityPolicyEnforcementStatus;

        const string DeviceGuard = "DeviceGuard";
        const string Running = "Running";
        const string Enforced = "Enforced";
        const string VirtualizationBasedSecurity = "VirtualizationBasedSecurity";
        const string Unknown = "Unknown";

        // user facing display/report strings
        const string IsRunning = "Running";
        const string IsNotRunning = "Not Running";
        const string IsEnforced = "Enforced";
        const string IsNotEnforced = "Not Enforced";

        /// <summary>
        /// Maps each reported service name to the number that marks it as running in the
        /// SecurityServicesRunning array.
        /// </summary>
        static Dictionary<string, uint> _securityServicesRunningIds = new Dictionary<string, uint>
        {
            { "DefenderCredentialGuard", 0x00000001 },
            { "HypervisorProtectCodeIntegrity", 2 },
            { "SystemGuardSecure", 3 },
            { "SmmFirmware", 4 },
        };

        public override string NameSpace => new ObjectName().Namespace;
        protected override string InitialTitle => "Collecting DeviceGuard Information";

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                GetDeviceGuard();
                SetDeviceGuard();

                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (ManagementException e)
            {
                // A missing class or namespace is recorded as nothing running or enforced rather
                // than as an error.
                if (e.ErrorCode == ManagementStatus.InvalidClass ||
                    e.ErrorCode == ManagementStatus.InvalidNamespace)
                {
                    IsNotPresent();
                    return CmdResult.Ok();
                }

                e.LogDatabase(this, NameSpace, SdCmdLog.Enums.LogType.Error);
                return CmdResult.ErrorExceptionReported(e.Message);
            }
            catch (Exception e)
            {
                e.LogDatabase(this, NameSpace, SdCmdLog.Enums.LogType.Error);
                return CmdResult.ErrorExceptionReported(e.Message);
            }
        }

        /// <summary>
        /// Writes the same names that SetDeviceGuard writes, so readers find a complete set of
        /// variables in either case.
        /// </summary>
        void IsNotPresent()
        {
            foreach (var keyValuePair in _securityServicesRunningIds)
            {
                EnqueueWinVars(keyValuePair.Key, Running, false, Running, IsNotRunning);
            }
            EnqueueWinVars(VirtualizationBasedSecurity, Running, false, Running, IsNotRunning);
            EnqueueWinVars(VirtualizationBasedSecurity, Enforced, false, Enforced, IsNotEnforced);
        }

        void GetDeviceGuard()
        {
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher
                ("root\\Microsoft\\Windows\\DeviceGuard",
                    "SELECT * FROM Win32_DeviceGuard"))
            {
                // Only the first returned object is read; the return leaves the loop and the using
                // block disposes the searcher.
                foreach (ManagementObject queryObj in searcher.Get())
                {
                    _securityServicesRunning = queryObj.GetPropertyValue("SecurityServicesRunning") as uint[];
                    _virtualizationBasedSecurityStatus = (uint)queryObj.GetPropertyValue("VirtualizationBasedSecurityStatus");
                    _usermodeCodeIntegrityPolicyEnforcementStatus = (uint)queryObj.GetPropertyValue("UsermodeCodeIntegrityPolicyEnforcementStatus");

                    return;
                }
            }
        }

        void SetDeviceGuard()
        {
            var ids = _securityServicesRunning.ToList();
            foreach (KeyValuePair<string, uint> kvp in _securityServicesRunningIds)
            {
                // A service counts as running when its number appears anywhere in the array.
                var contains = ids.Exists(p => p == kvp.Value);
                EnqueueWinVars(kvp.Key, Running, contains, Running, IsNotRunning);
            }

            // Only a status of 2 counts as running or enforced; any other status is written as not
            // running or not enforced.
            var security = _virtualizationBasedSecurityStatus == 2;
            EnqueueWinVars(VirtualizationBasedSecurity, Running, security, Running, IsNotRunning);

            var enforced = _usermodeCodeIntegrityPolicyEnforcementStatus == 2;
            EnqueueWinVars(VirtualizationBasedSecurity, Enforced, enforced, Enforced, IsNotEnforced);
        }

        string WinVarId(string name) => DeviceGuard + "." + name;

        /// <summary>
        /// Each flag becomes two variables: "Name.Sub" with the display text and "Name.SubB" with
        /// "True" or "False" from bool.ToString. Example: HypervisorProtectCodeIntegrity running
        /// gives "HypervisorProtectCodeIntegrity.Running" = "Running" and
        /// "HypervisorProtectCodeIntegrity.RunningB" = "True".
        /// </summary>
        private void EnqueueWinVars(string name, string subName, bool isAction, string isActionStr, string isNotActionStr)
        {
            var value = isAction ? isActionStr : isNotActionStr;    // For user
            EnqueueWinVar(name + "." + subName, value, "string");

            var value2 = isAction.ToString();    // For queries
            EnqueueWinVar(name + "." + subName + "B", value2, "bool");
        }

        /// <summary>
        /// The id gets the "DeviceGuard." prefix from WinVarId while Name stays unprefixed; all
        /// these variables share the DeviceGuard group.
        /// </summary>
        private void EnqueueWinVar(string name, string value, string valueType)
        {
            var winVar = new SdVarCache
            {
                Id = SdVar.CreateId(_productShortName, WinVarId(name)),
                ProductShortNameStr = _productShortName.ToString(),
                Name = name,
                Value = value,
                ValueType = valueType,
                GroupType = SdVar.CreateId(_productShortName, "DeviceGuard"),
                Source = NameSpace
            };

            Enqueue(winVar);    // No message for performance
        }
    }
}
