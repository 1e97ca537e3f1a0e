/*
 * Picks the set of Windows services to check from the product version read for this run, then
 * appends one listener service whose name comes from the registry. Each version range has its own
 * fixed static list, and the lists are copied into a new list on each run, so the static lists are
 * never changed. The listener check is always added after the version-specific entries. The
 * finished list goes to the inherited Add, which turns it into the command result.
 */
using Diag.Collect.Win.Api.Registry;
using Diag.Collect.Win.Api.Service;
using Diag.Database.Models.Win;
using Diag.Lib;
using Diag.Script;
using static Diag.SdOs;
using System;
using System.Collections.Generic;

namespace Diag.Collect.Products.Win.Dlp.Enforce.Collect
{
    /// <summary>
    /// Service status collector that supplies only the service names and lets the ServicesStatus
    /// base do the checking.
    /// </summary>
    public class DlpEnforceServices : ServicesStatus
    {
        /// <summary>
        /// Used for version 15.5 and later; in all three lists only the first entry sets
        /// IsErrorIfNotRunning to false, and the rest keep the default.
        /// </summary>
        private static List<ServicesStatusCheck> _155PlusBaseServices = new List<ServicesStatusCheck>
        {
            new ServicesStatusCheck("OracleJobSchedulerPROTECT") { IsErrorIfNotRunning=false },
            new ServicesStatusCheck("OracleServicePROTECT"),
            new ServicesStatusCheck("AlvovioDLPIncidentPersisterService"),
            new ServicesStatusCheck("AlvovioDLPManagerService"),
            new ServicesStatusCheck("AlvovioDLPNotifierService"),            
            new ServicesStatusCheck("AlvovioDLPDetectionServerControllerService")
        };

        /// <summary>
        /// Used for versions from 15.1 up to, but not including, 15.5.
        /// </summary>
        private static List<ServicesStatusCheck> _151PlusBaseServices = new List<ServicesStatusCheck>
        {
            new ServicesStatusCheck("OracleJobSchedulerPROTECT") { IsErrorIfNotRunning=false },
            new ServicesStatusCheck("OracleServicePROTECT"),
            new ServicesStatusCheck("AlvovioDLPIncidentPersister"),
            new ServicesStatusCheck("AlvovioDLPManager"),
            new ServicesStatusCheck("AlvovioDLPNotifier"),
            new ServicesStatusCheck("AlvovioDLPUpdate"),
            new ServicesStatusCheck("AlvovioDLPDetectionServerController")
        };

        /// <summary>
        /// Used for any version below 15.1.
        /// </summary>
        private static List<ServicesStatusCheck> _oldBaseServices = new List<ServicesStatusCheck>
        {
            new ServicesStatusCheck("OracleJobSchedulerPROTECT") { IsErrorIfNotRunning=false },
            new ServicesStatusCheck("OracleServicePROTECT"),
            new ServicesStatusCheck("OracleOraDb11g_home2TNSListener"),
            new ServicesStatusCheck("VontuIncidentPersister"),
            new ServicesStatusCheck("VontuManager"),
            new ServicesStatusCheck("VontuNotifier"),
            new ServicesStatusCheck("VontuUpdate"),
            new ServicesStatusCheck("VontuMonitorController")
        };

        public override string NameSpace { get { return new ObjectName().Namespace; } }
        protected override string InitialTitle { get { return "Checking DLP Enforce Services"; } }

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            // A null or empty version skips all checks and ends in the Ok result below.
            string version = GetSdProductVersion(userData);
            if (!version.IsNullOrEmpty())
            {
                List<ServicesStatusCheck> checks = new List<ServicesStatusCheck>();
                // A string that System.Version cannot parse throws here, and this method has no
                // catch.
                Version enforceVersion = new Version(version);
                // Versions are compared highest range first, so a version such as "15.1.3" fails
                // the 15.5 test, passes the 15.1 test and gets the 15.1 list.
                if (enforceVersion.CompareTo(new Version("15.5")) >= 0)
                {
                    checks.AddRange(_155PlusBaseServices);
                }
                else if (enforceVersion.CompareTo(new Version("15.1")) >= 0)
                {
                    checks.AddRange(_151PlusBaseServices);
                }
                else
                {
                    checks.AddRange(_oldBaseServices);
                }

                string tnsName;
                // If no known listener key exists, the check falls back to the display name
                // "Oracle TNS Listener".
                checks.Add(IsWindowsListenerPresent(userData.DbConfig.PlatformId, out tnsName) ? new ServicesStatusCheck(tnsName) : new ServicesStatusCheck("Oracle TNS Listener"));
                return Add(checks, userData, message);
            }
            else
            {
                return CmdResult.Ok("Null Version");
            }
        }

        /// <summary>
        /// Probes service keys under HKLM in the fixed order below and stops at the first key that
        /// opens; tnsName is null whenever false is returned.
        /// </summary>
        internal static bool IsWindowsListenerPresent(PlatformId platformId, out string tnsName)
        {
            List<string> tnsInstances = new List<string>();
            tnsInstances.Add("OracleOraDB19Home1TNSListener");
            tnsInstances.Add("OracleOraDB12Home1TNSListener");
            tnsInstances.Add("OracleOraDb11g_home2TNSListener");

            foreach (string instance in tnsInstances)
            {
                string location = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\" + instance;
                RegKey key = new RegKey(OsRedirection.Default_64BitDefault_32Bit, platformId, location, false);
                // A null key means the service is not registered, and the using block still
                // disposes any key that did open.
                using (RegKey instanceKey = key.Open())
                {
                    if (null != instanceKey)
                    {
                        tnsName = instance;
                        return true;
                    }
                }
            }

            tnsName = null;
            return false;
        }
    }
}
