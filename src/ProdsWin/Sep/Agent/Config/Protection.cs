/*
 * Lists the protections the agent can report. Each one ties a feature id and a display name to an
 * Enabled probe, which checks a Cc value, a current Cc value or a registry value against an
 * expected string. The static Protections list holds fourteen entries. Several of them share a
 * feature id: five are under IntrusionPrevention, three under AutoProtectFileSystem and two under
 * BehaviorAndRansomwareProtection. FeatureName, EnabledStatus and Error are settable and are not
 * filled in here. CreateSepAgentProtection turns a protection into a cache record that includes a
 * readable status string.
 */
using System.Collections.Generic;
using Diag.Database.Models.Sep;
using static Diag.Database.Models.Sep.SepAgentFeature.Enums;
using static Diag.Database.Models.Sep.SepAgentProtection.Enums;
using Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib.Cc;
using static Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib.Cc.CcDtoHelper;
using Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib;

namespace Diag.Collect.Products.Win.Sep.Agent.Config
{
    internal class Protection
    {
        /// <summary>
        /// Not unique across Protections; one feature id can cover several named protections.
        /// </summary>
        public IdType FeatureId { get; set; }
        public string FeatureName { get; set; }
        public string ProtectionName { get; set; }
        public EnabledStatusType EnabledStatus { get; set; }
        /// <summary>
        /// Get-only, so the probe is fixed once the protection is constructed.
        /// </summary>
        public Enabled Enabled { get; }
        public string Error { get; set; }

        public Protection(IdType featureId, string protectionName, Enabled enabled)
        {
            // FeatureName and Error stay null, and EnabledStatus keeps its enum default, until
            // they are set from outside.
            FeatureId = featureId;
            ProtectionName = protectionName;
            Enabled = enabled;
        }

        /// <summary>
        /// FeatureId and EnabledStatus are stored as enum names, while EnabledStatusStr carries the
        /// display text from the status map.
        /// </summary>
        internal SepAgentProtectionCache CreateSepAgentProtection()
        {
            return new SepAgentProtectionCache
            {
                FeatureId = FeatureId.ToString(),
                FeatureName = FeatureName,
                ProtectionName = ProtectionName,
                EnabledStatus = EnabledStatus.ToString(),
                EnabledStatusStr = GetEnabledStatusStr(EnabledStatus),
                Error = Error
            };
        }

        /// <summary>
        /// A status with no entry in the map reports "Unknown" instead of throwing.
        /// </summary>
        private string GetEnabledStatusStr(EnabledStatusType enabledStatus)
        {
            if (!_mapEnabledStatusType.TryGetValue(enabledStatus, out string value))
                return "Unknown";

            return value;
        }

        /// <summary>
        /// Most statuses display as their enum name. NotAvailable and NotInstalled get custom text,
        /// so NotInstalled shows "Not Installed".
        /// </summary>
        static Dictionary<EnabledStatusType, string> _mapEnabledStatusType = new Dictionary<EnabledStatusType, string>
        {
            { EnabledStatusType.NeedsAttention, EnabledStatusType.NeedsAttention.ToString() },
            { EnabledStatusType.Error, EnabledStatusType.Error.ToString() },
            { EnabledStatusType.NotAvailable, "Available in later version" },
            { EnabledStatusType.NotEnabled, EnabledStatusType.NotEnabled.ToString() },
            { EnabledStatusType.NotInstalled, "Not Installed" },
            { EnabledStatusType.Good, EnabledStatusType.Good.ToString() },
        };

        /// <summary>
        /// Static and shared by every caller. Each entry treats "1" as enabled: Cc probes read it
        /// as a Dword, and the two EnabledRegistry entries compare a registry OnOff value under
        /// HKEY_LOCAL_MACHINE.
        /// </summary>
        static internal List<Protection> Protections = new List<Protection>
        {
            new Protection(IdType.ThreatDefenceForActiveDirectory,  // 1
                "Threat Defense for Active Directory",
                new EnabledCcValue("TDAD\\Settings", "Enabled", CcValueType.Dword, "1")),

            new Protection(IdType.ApplicationHardening,   // 2
                "Application Hardening",
                new EnabledCcCurrentValue($"SEP\\InstalledFeatures", "AppHardening", CcValueType.Dword, "1")),

            new Protection(IdType.IntrusionPrevention,  // 9
                "Firewall",
                new EnabledCcCurrentValue($"SEP\\Settings\\Final\\COMMON", "FWEnableEngine", CcValueType.Dword, "1")),

            new Protection(IdType.IntrusionPrevention,  // 9
                "Network Intrusion Prevention",
                new EnabledCcCurrentValue("SEP\\Settings\\Final\\CIDS", "EnableIDS",
                    CcValueType.Dword, "1")),

            new Protection(IdType.IntrusionPrevention,  // 9
                "Browser Intrusion Prevention",
                new EnabledCcCurrentValue("SEP\\Settings\\Final\\CIDS", "EnableBrowserProtection",
                    CcValueType.Dword, "1")),

            new Protection(IdType.IntrusionPrevention,  // 9
                "Url Reputation",
                new EnabledCcCurrentValue("SEP\\Settings\\Final\\CIDS", "EnableReputation",
                    CcValueType.Dword, "1")),

            new Protection(IdType.IntrusionPrevention,  // 9
                "Memory Exploit Mitigation",
                new EnabledCcCurrentValue("SEP\\Settings\\Final\\CIDS", "EnablePEP",
                    CcValueType.Dword, "1")),

            new Protection(IdType.WebAndCloudAccessProtection,  // 10
                "Web and Cloud Access Protection",
                new EnabledCcCurrentValue("SEP\\Settings\\Final\\NTR", "EnableNTR",
                    CcValueType.Dword, "1")),

            new Protection(IdType.MicrosoftOutlookScanner,  // 11
                "Outlook Scanner",
                new EnabledRegistry($"HKEY_LOCAL_MACHINE\\SOFTWARE\\Alvovio\\Alvovio Endpoint Protection\\AV\\Storages\\MicrosoftExchangeClient\\RealTimeScan", "OnOff",
                    "1")),

            new Protection(IdType.AutoProtectFileSystem,  // 13
                "Auto-Protect File System",
                new EnabledRegistry($"HKEY_LOCAL_MACHINE\\SOFTWARE\\Alvovio\\Alvovio Endpoint Protection\\AV\\Storages\\Filesystem\\RealTimeScan", "OnOff",
                    "1")),

            new Protection(IdType.AutoProtectFileSystem,  // 13
                "Download Insights",
                new EnabledCcValue("AutoProtect\\Options", "EnablePortalDownload",
                    CcValueType.Dword, "1")),

            new Protection(IdType.AutoProtectFileSystem,  // 13
                "Early Launch Anti-Malware",
                new EnabledCcCurrentValue("SEP\\Settings\\Final\\SYMELAM", "EnableElamDriver",
                    CcValueType.Dword, "1")),

            new Protection(IdType.BehaviorAndRansomwareProtection,  // 12
                "SONAR",
                new EnabledCcCurrentValue("SEP\\Settings\\Final\\BASH", "BashEnabled",
                    CcValueType.Dword, "1")),

            new Protection(IdType.BehaviorAndRansomwareProtection,  // 12
                "Application and Device Control",
                new EnabledCcValue("SEP\\InstalledFeatures", "DCMain", CcValueType.Dword, "1")),
         };
    }

}
