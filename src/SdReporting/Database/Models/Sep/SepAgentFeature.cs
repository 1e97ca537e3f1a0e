/*
 * Stores one agent feature in Realm by its string Id, display name, installed flag and displayed
 * flag. The Id is read back as an IdType enum, whose aliases let collector feature names share a
 * value with the agent's raw ids. Two IsFeatureInstalled helpers say whether a feature is
 * installed: one searches an in-memory list and one queries through a database reader. Clone and
 * SepAgentFeatureCache.Create both build new unmanaged SepAgentFeature objects from copied values.
 */
using Diag.Lib;
using PropertyChanged;
using Realms;
using System.Collections.Generic;
using System.Linq;

namespace Diag.Database.Models.Sep
{
    [Preserve(AllMembers = true)]
    public sealed partial class SepAgentFeature : RealmObject
    {
        #region Enums

        public class Enums
        {
            /// <summary>
            /// Member names must match the stored Id strings, since IdType parses Id by name and
            /// the database query compares Id with idType.ToString(). The agent's raw feature ids
            /// and the collectors' feature names stand for the same value; a value with several
            /// names is written and queried under the one its ToString() gives.
            /// </summary>
            public enum IdType
            {
                /// <summary>
                /// Unknown comes first, so it has value 0, which is the default of an uninitialized
                /// IdType.
                /// </summary>
                Unknown,
                ADDefense,
                AppHardening,
                Core,
                DCMain,
                Download,
                Firewall,
                ITPMain,
                LANG1033,
                NTPMain,
                NTR,
                OutlookSnapin,
                PTPMain,
                SAVMain,
                TruScan,
                Asr,
                Peer2PeerContent,
                /// <summary>
                /// Firewall, Asr, Peer2PeerContent and SaepFdSAEP get no alias below, so each of
                /// them has exactly one name.
                /// </summary>
                SaepFdSAEP,
                // The feature names the agent collectors use for the ids above.
                ThreatDefenseForActiveDirectory = ADDefense,
                ThreatDefenceForActiveDirectory = ADDefense,
                ApplicationHardening = AppHardening,
                CoreFiles = Core,
                /// <summary>
                /// PartOfCoreFiles aliases LANG1033, not Core, so it is a different value from
                /// CoreFiles.
                /// </summary>
                PartOfCoreFiles = LANG1033,
                ApplicationAndDeviceControl = DCMain,
                ApplicationControl = DCMain,
                AdvancedDownloadProtection = Download,
                Insight_DownloadProtection = Download,
                IntrusionPrevention = ITPMain,
                IntrusionProtection = ITPMain,
                NetworkAndHostExploitMitigation = NTPMain,
                Exploit_StackProtection = NTPMain,
                WebAndCloudAccessProtection = NTR,
                Insight_CloudAndWebAccessProtection = NTR,
                OutlookScanner = OutlookSnapin,
                MicrosoftOutlookScanner = OutlookSnapin,
                ProactiveThreatProtection = PTPMain,
                /// <summary>
                /// These four names share SAVMain's value, so as enum values they are all equal to
                /// IdType.SAVMain.
                /// </summary>
                VirusSpywareBasicDownloadProtection = SAVMain,
                AutoProtectFileSystem = SAVMain,
                AntiMalwareScan_AntiVirus = SAVMain,
                DownloadScan_AntiVirus = SAVMain,
                Sonar = TruScan,
                Behavior_Sonar = TruScan,
                BehaviorAndRansomwareProtection = TruScan,
            }
        }

        #endregion

        #region Properties

        [PropertyChanged.DoNotNotify]
        public string Id { get; set; }

        /// <summary>
        /// IdType is parsed from Id again on every read and is not stored.
        /// </summary>
        public Enums.IdType IdType => SdConvert.GetEnum<Enums.IdType>(Id);

        [PropertyChanged.DoNotNotify]
        public string Name { get; set; }

        [PropertyChanged.DoNotNotify]
        public bool IsInstalled { get; set; }

        [PropertyChanged.DoNotNotify]
        public bool IsDisplayed { get; set; }

        #endregion

        #region Methods

        public static bool IsFeatureInstalled(IList<SepAgentFeature> sepAgentFeatures, SepAgentFeature.Enums.IdType idType)
        {
            // This compares parsed enum values, so an Id spelled with an alias such as Sonar
            // matches IdType.TruScan. When the list holds duplicates, the first match in list
            // order decides. A null list or no match gives false.
            var sepAgentFeature = sepAgentFeatures?.FirstOrDefault(p => p.IdType == idType);

            return sepAgentFeature is not null && sepAgentFeature.IsInstalled;
        }

        public static bool IsFeatureInstalled(IDbReader dbReader, SepAgentFeature.Enums.IdType idType)
        {
            // Aliased values reduce to the single name ToString returns, and the query then
            // matches Id by exact string. A row stored under another alias of the same value is
            // therefore not found. For example, IdType.Sonar and IdType.TruScan are both 14, and
            // both look for the same one string.
            var idString = idType.ToString();
            // The result is true as soon as any row with that Id is installed, even if another row
            // with the same Id is not.
            var isInstalled = dbReader.All<SepAgentFeature>().Any(p => p.Id == idString && p.IsInstalled == true);

            return isInstalled;
        }

        public SepAgentFeature Clone()
        {
            // IdType needs no copy because it is derived from Id.
            return new SepAgentFeature
            {
                Id = Id,
                Name = Name,
                IsInstalled = IsInstalled,
                IsDisplayed = IsDisplayed,
            };
        }

        #endregion

        partial void InitProperties();

        [Preserve]
        public SepAgentFeature()
        { InitProperties(); }
    }

    public sealed partial class SepAgentFeatureCache : IRealmObjectCache
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public bool IsInstalled { get; set; }
        public bool IsDisplayed { get; set; }

        public RealmObject Create()
        {
            var realmObject = new SepAgentFeature
            {
                Id = Id,
                Name = Name,
                IsDisplayed = IsDisplayed,
                IsInstalled = IsInstalled
            };

            return realmObject;
        }
    }
}
