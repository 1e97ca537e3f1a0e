/*
 * Reports whether the agent's protection features are installed and enabled. OnExecute loads every
 * protection and feature row once, then adds a check for the main scanning feature, which carries
 * a nested mail-client scanner sub-check. It then adds one check per entry in the static feature
 * table and combines all checks into the overall status and sentence. CreateFactCheck turns one
 * feature into a check: not installed is Error if required, else Information. A single protection
 * sets the check directly, and several protections become sub-checks whose combined status decides
 * the parent.
 */
using System.Collections.Generic;
using System.Linq;
using Diag.Database;
using Diag.Database.Models.Sep;
using Diag.Database.Models.DalreLin;
using static Diag.Database.Models.DalreLin.SdFact.Enums;

namespace Diag.Facts.Sep.Agent
{
    using Status = Diag.Database.Models.DalreLin.SdFact.Enums.Status;
    public class SepAgentFeaturesFact : FactCreator
    {
        public override string Id => "FeaturesFact";

        protected override string NoDataTitle => "Unable to determine the " + ProductTitle + " feature state";

        protected override FactStatus OnExecute(ISdFile sdFile, SdFactCache sdFact)
        {
            sdFact.Impact = _impact;

            using (IDbReader dbReader = sdFile.DbFile.GetDbReader())
            {
                // Both queries are materialised with ToList so the helpers can search them
                // repeatedly with List.Find and FindAll instead of re-querying the database.
                var protections = dbReader.All<SepAgentProtection>().ToList();
                var features = dbReader.All<SepAgentFeature>().ToList();

                SdFactCheckCache savMain = CreateSavMain(protections, features);
                sdFact.SdFactChecks.Add(savMain);

                foreach (var feature in _features)
                {
                    var factCheck = CreateFactCheck(protections, features, feature);
                    sdFact.SdFactChecks.Add(factCheck);
                }

                sdFact.Status = sdFact.GetStatusOfSdFactChecks();
                // ErrorNoData gets its own sentence; every status other than Ok and ErrorNoData,
                // Information included, is reported as disabled.
                switch (sdFact.Status)
                {
                    case Status.Ok:
                        sdFact.Fact = $"The {ProductTitle} features are enabled";
                        break;
                    case Status.ErrorNoData:
                        sdFact.Fact = NoDataTitle;
                        break;
                    default:
                        sdFact.Fact = $"The {ProductTitle} features are disabled";
                        break;
                }
            }

            return FactStatus.Ok();
        }

        private SdFactCheckCache CreateSavMain(List<SepAgentProtection> protections, List<SepAgentFeature> features)
        {
            var factCheck = CreateFactCheck(protections, features, new Feature("SAVMain", "Virus, Spyware, and Basic Download Protection", true));

            // Check for Outlook scanner
            var outlookFeature = features.Find(p => p.Id == "OutlookSnapin");
            // Only an explicit IsInstalled of false reports the scanner as not installed. A
            // missing feature row (null) takes the else branch and is judged by its protection
            // row.
            if (outlookFeature?.IsInstalled == false)
            {
                factCheck.SdFactChecks.Add(new SdFactCheckCache(Status.Information, "Microsoft Outlook Scanner is not installed"));
            }
            else
            {
                // Check for Outlook protection
                var outlookProtection = protections.Find(p => p.FeatureId == "OutlookSnapin");
                string enabled = outlookProtection?.EnabledStatusType == SepAgentProtection.Enums.EnabledStatusType.Enabled ? "enabled" : "disabled";
                // Both a disabled and a missing protection give Information, so this sub-check is
                // only ever Ok or Information.
                Status status = outlookProtection?.EnabledStatusType == SepAgentProtection.Enums.EnabledStatusType.Enabled ? Status.Ok : Status.Information;
                factCheck.SdFactChecks.Add(new SdFactCheckCache(status, $"Microsoft Outlook Scanner is {enabled}"));
            }

            return factCheck;
        }

        private SdFactCheckCache CreateFactCheck(List<SepAgentProtection> protections, List<SepAgentFeature> features, Feature feature)
        {
            SdFactCheckCache factCheck = new SdFactCheckCache();

            SepAgentFeature agentFeature = features.Find(p => p.Id == feature.Id);

            // A feature absent from the collected rows is not treated as uninstalled; it falls
            // through to the protection checks.
            if (agentFeature?.IsInstalled == false)
            {
                factCheck.Status = feature.IsRequired ? Status.Error : Status.Information;
                factCheck.Fact = $"{feature.Name} is not installed";
            }
            else
            {
                // Protections are sorted by name so the sub-checks appear in a stable alphabetical
                // order.
                List<SepAgentProtection> protectionList =
                    protections.FindAll(p => p.FeatureId == feature.Id).OrderBy(p => p.ProtectionName).ToList();

                // Check for only one protection
                foreach (var protection in protectionList)
                {
                    Status status = protection.EnabledStatusType == SepAgentProtection.Enums.EnabledStatusType.Enabled ? Status.Ok : feature.IsRequired ? Status.Error : Status.Information;
                    string enabled = status == Status.Ok ? "enabled" : "disabled";
                    // With exactly one protection, the first pass sets the check and returns; with
                    // several, each becomes a sub-check. Example: a required feature with
                    // protections A enabled and B disabled yields sub-checks Ok and Error, and the
                    // parent takes whatever GetStatusOfSdFactChecks combines them to.
                    if (protectionList.Count > 1)
                    {
                        factCheck.SdFactChecks.Add(new SdFactCheckCache(status, $"{protection.ProtectionName} is {enabled}"));
                    }
                    else
                    {
                        factCheck.Status = status;
                        factCheck.Fact = $"{feature.Name} is {enabled}";
                        return factCheck;
                    }
                }

                // This line is also reached with zero protections; the check then has no
                // sub-checks, so its status comes from combining an empty set.
                factCheck.Status = factCheck.GetStatusOfSdFactChecks();
                string enabled1 = factCheck.Status == Status.Ok ? "enabled" : "disabled";
                factCheck.Fact = $"{feature.Name} is {enabled1}";
            }

            return factCheck;
        }

        /// <summary>
        /// These features are checked after the main feature, in this order. The bool marks
        /// required features, whose disabled or uninstalled state is Error rather than Information.
        /// </summary>
        private static List<Feature> _features = new List<Feature>
        {
            new Feature("NTPMain", "Network and Host Exploit Mitigation", true),
            new Feature("PTPMain", "Proactive Threat Protection", true),
            new Feature("ADDefense", "Threat Defense for Active Directory", false),
            new Feature("NTR", "Web and Cloud Access Protection", false),
            new Feature("AppHardening", "Application Hardening", false)
        };

        private static readonly string _impact = "Enabling the full-protection stack is the first step in defending against web-based attacks, unpatched vulnerabilities, drive-by downloads, mutating malware, and suspicious file behavior. For maximum effectiveness and efficiency, activate Network Threat Protection, the Intrusion Prevention System (IPS), Firewall, Antivirus, Insight and SONAR.";

        /// <summary>
        /// Describes one feature to check: the id matched against SepAgentFeature.Id and
        /// SepAgentProtection.FeatureId, the name used in fact text, and whether it is required.
        /// </summary>
        private class Feature
        {
            public string Id { get; set; }
            public string Name { get; set; }
            public bool IsRequired { get; set; }

            public Feature(string id, string name, bool isRequired)
            {
                Id = id;
                Name = name;
                IsRequired = isRequired;
            }
        }
    }
}
