namespace Diag.Database.Models.Sep
{
    using Realms;

    /// <summary>
    /// SEPM Exception, Known Security Risks <overview>
    /// Will store exception resembling a known risk
    /// </overview>
    public sealed class SepmCeKnownRisk : RealmObject
    {
        /// <summary>
        /// Exception PolicyOverride <Value>
        /// "PolicyOverride" XML Node on exception
        /// Values are: 0x00=Disable, 0x01=Enable
        /// </Value>
        /// </summary>
        [Preserve]
        public string PolicyOverride { get; set; }

        /// <summary>
        /// Scanner Action <Value>
        /// Action, 0x01=Repair, 0x02=Quarantine, 0x07=Delete, 0x09=Exclude (AppInspectionEnabled)
        /// </Value>
        /// </summary>
        [Preserve]
        public string Action { get; set; }

        /// <summary>
        /// SecurityRiskName nodes <Value>
        /// XML Token: {Check:RiskName}. Name of the risk, for example "Keystroke Logger". Not case sensitive to SEPM.
        /// </Value>
        /// </summary>
        [Preserve]
        public string SecurityRiskName { get; set; }

        /// <summary>
        /// OverallRating <Value>
        /// Reputation rating given for the risk.
        /// 0=Unknown,1=Clean,2=Safe,3=Greyware,4=Additional Testing Needed,5=Bad,6=Emerging Threat,7=Bad,8=Bad,9=Bad,10=Suspicious
        /// </Value>
        /// </summary>
        [Preserve]
        public string OverallRating { get; set; }

        /// <summary>
        /// PrivacyImpact <Value>
        /// Rating of the privacy impact of the risk.
        /// 0=Unknown,1=Clean,2=VeryLow,3=Low,4=perhaps low,5=Medium,6=higher than medium,7=High,8=Very High,9=High,10=Suspicious
        /// </Value>
        /// </summary>
        [Preserve]
        public string PrivacyImpact { get; set; }

        /// <summary>
        /// Performance <Value>
        /// Rating of the performance impact of the risk
        /// 0=Unknown,1=Very low,2=Low,3=perhaps low,4=something small,5=Medium,6=higher than medium,7=High,8=Very High,9=High,10=Suspicious
        /// </Value>
        /// </summary>
        [Preserve]
        public string Performance { get; set; }

        /// <summary>
        /// PVID <Value>
        /// only for auto-save - PVID (definition number)
        /// </Value>
        /// </summary>
        [Preserve]
        public string PVID { get; set; }

        /// <summary>
        /// WriteLog <Value>
        /// Write to the log when remediating the risk
        /// </Value>
        /// </summary>
        [Preserve]
        public string WriteLog { get; set; }
        }
}
