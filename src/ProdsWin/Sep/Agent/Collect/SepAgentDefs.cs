/*
 * Decides which definition sets to report for the agent. It builds a list of version checks from a
 * fixed list, plus non-ARM entries and entries that depend on features or management mode. It then
 * keeps only the names whose check accepts the installed product version. AddChecks must fill
 * _versionChecks before the filter loop reads it, and the surviving names go into the base class's
 * Defs collection.
 */
using Diag.Collect.Lib;
using Diag.Collect.Products.Win.Syvenor.Collect;
using Diag.Database;
using Diag.Database.Models.Sep;
using Diag.Database.Models.Win;
using Diag.Lib;
using System;
using System.Collections.Generic;

namespace Diag.Collect.Products.Win.Sep.Agent.Collect
{
    public class SepAgentDefs : WinDefs
    {
        private List<WinDefVersionCheck> _versionChecks;

        /// <summary>
        /// Entries with a MinVersion are filtered by IsValidVersion against the product version in
        /// AddDefs.
        /// </summary>
        private static List<WinDefVersionCheck> _allDefs = new List<WinDefVersionCheck>()
        {
            new WinDefVersionCheck("BASHDefs","SONAR"),
            new WinDefVersionCheck("ccSubSDK_SCD_Defs","SCD"),
            new WinDefVersionCheck("EDRDefs","EDR"),
            new WinDefVersionCheck("IronRevocationDefs","Revocation List"),
            new WinDefVersionCheck("IronSettingsDefs","Reputation Settings"),
            new WinDefVersionCheck("IronWhitelistDefs","Alvovio Allow List"),
            new WinDefVersionCheck("SDSDefs","Virus & Spyware SDS (Reduced)"){ MinVersion = "14.0.1000"},
            new WinDefVersionCheck("STICDefs"),
            new WinDefVersionCheck("PelvetroPlatformDefs"){ MinVersion = "14.3"},
            new WinDefVersionCheck("WebExtDefs"){ MinVersion = "14.3.2000"},
        };

        private static List<WinDefVersionCheck> _allNotArmDefs = new List<WinDefVersionCheck>()
        {
            new WinDefVersionCheck("EfaVTDefs","EFA Signatures"),
            new WinDefVersionCheck("TDADDefs"){ MinVersion = "14.2.1000"},
        };

        protected override void AddDefs(UserData userData)
        {
            // The list is rebuilt on every call, so repeated runs do not keep checks from an
            // earlier platform or feature state.
            _versionChecks = new List<WinDefVersionCheck>();
            AddChecks(userData);

            // The agent's dotted version is converted once and compared against every check.
            var productVersion = VersionCheck.ToRuVersion(userData.DbProducts.GetDottedVersion(ProductName.ProductShortName.SepAgent));

            foreach (var wdVersion in _versionChecks)
            {
                if (wdVersion.IsValidVersion(productVersion))
                    Defs.Add(wdVersion.Name);
            }
        }

        private void AddChecks(UserData userData)
        {
            // PlatformId is tested as a flag set. On ARM64 the _allNotArmDefs entries and the
            // Application Control check are left out.
            bool isArm = userData.DbConfig.PlatformId.HasFlag(SdOs.PlatformId.WinArm64);
            _versionChecks.AddRange(_allDefs);
            if (!isArm)
                _versionChecks.AddRange(_allNotArmDefs);

            // Cloud management alone is enough to add PCHDefs, with no feature or version
            // condition.
            if (EpAgentConfig.Current.SepAgentConfig.IsCloudManaged)
                _versionChecks.Add(new WinDefVersionCheck("PCHDefs"));

            if (!isArm && IsFeatureInstalled(SepAgentFeature.Enums.IdType.ApplicationControl))
                _versionChecks.Add(new WinDefVersionCheck("ACDefs", "Application Control") { MinVersion = "14.2" });

            if (IsFeatureInstalled(SepAgentFeature.Enums.IdType.Asr))
                _versionChecks.Add(new WinDefVersionCheck("AsrDefs", "Attack Surface Reduction"));

            if (IsFeatureInstalled(SepAgentFeature.Enums.IdType.IntrusionProtection))
                _versionChecks.Add(new WinDefVersionCheck("IPSDefs", "Intrusion Protection"));



            // Peer-to-peer definitions require both the installed feature and cloud management.
            if (IsFeatureInstalled(SepAgentFeature.Enums.IdType.Peer2PeerContent) && EpAgentConfig.Current.SepAgentConfig.IsCloudManaged)
                _versionChecks.Add(new WinDefVersionCheck("P2PDefs", "Peer-to-Peer Content"));

            if (IsHiEnabled(userData))
                _versionChecks.Add(new WinDefVersionCheck("HIDefs", "Host Integrity"));
        }

        private bool IsHiEnabled(UserData userData)
        {
            try
            {
                if (!Diag.Collect.Win.Api.Registry.RegKeyStatic.TryGetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Alvovio\Alvovio Endpoint Protection\NAC\SNAC",
                    "EnableSNACNP", OsRedirection.None, out var value))
                {
                    return false;
                }

                // Example: 0x100 or 0x500 returns true, while any other value, such as 0x300,
                // returns false. A missing value already returned false above.
                return value.IntValue == 0x100 || value.IntValue == 0x500;
            }
            catch (Exception exc)
            {
                // Read failures are logged and treated as disabled, so collecting the other
                // definitions continues.
                LogFile.Current.Write(exc);
                return false;
            }
        }

        private bool IsFeatureInstalled(SepAgentFeature.Enums.IdType featureId)
        {
            return SepAgentFeature.IsFeatureInstalled(EpAgentConfig.Current.SepAgentFeatures, featureId);
        }
    }
}
