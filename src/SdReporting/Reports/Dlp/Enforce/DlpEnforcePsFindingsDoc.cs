/*
 * Builds a read-only report on a data loss prevention Enforce Server from a diagnostic database
 * file. OnExecute opens a reader, and the Ctx constructor loads every needed table into memory
 * while the reader is open. Render then walks that snapshot in a fixed order: environment summary,
 * three rule-based findings, then detailed leaderboards and per-server breakdowns. Every render
 * method appends headings, text, pie charts and tables to the shared SdDoc through four small
 * helpers. The helpers drop charts and tables that would be empty, so sections with no data show
 * only their heading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Diag.Document;
using Diag.Lib;
using Diag.Script;
using Diag.Database.Models.Dlp;

namespace Diag.Reports.Dlp.Enforce
{
    public class DlpEnforcePsFindingsDoc : InfoDoc
    {
        /// <summary>
        /// Written into the SdInfoTab cache after a successful render, alongside the fixed product
        /// short name and title.
        /// </summary>
        public const string ArchivePathConst = @"Documents/DalreLin/DlpEnforcePsFindings.xaml";

        public override string NameSpace => new ObjectName().Namespace;

        public override string InitialTitle => "Creating Data Loss Prevention Enforce Proactive Services Findings";

        /// <summary>
        /// One bold style shared by every table header this document creates.
        /// </summary>
        static readonly TextStyle HeaderStyle = new TextStyle { FontStyle = FontStyle.Bold };

        /// <summary>
        /// Returns Ok only when loading and rendering both finish. Cancellation is reported
        /// separately. Any other exception is logged and turned into an error result carrying the
        /// exception message.
        /// </summary>
        protected override CmdResult OnExecute(ISdFile sdFile)
        {
            try
            {
                using (var db = sdFile.DbFile.GetDbReader())
                {
                    // Ctx reads everything up front, so no render step touches the database. The
                    // using block can therefore dispose the reader before the document is finished
                    // being used.
                    var ctx = new Ctx(db);
                    // SdDoc must be a fresh instance before Render runs, because every Add helper
                    // appends to it.
                    SdDoc = new SdDoc();
                    Render(ctx);
                }

                // Set only after rendering succeeds. A failed or canceled run returns before this
                // point.
                SdInfoTab = new Database.Models.DalreLin.SdInfoTabCache
                {
                    ArchivePath = ArchivePathConst,
                    ProductShortNameStr = "DlpEnforcePs",
                    Title = "Enforce Server"
                };

                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
                return CmdResult.ErrorExceptionNotReported(ex.Message);
            }
        }

        /// <summary>
        /// Call order here fixes section order in the output document. Heading level 0 is used only
        /// for the report title.
        /// </summary>
        private void Render(Ctx c)
        {
            // ===== TITLE =====
            AddHeading("Data Loss Prevention Enforce Server Proactive Services", 0);
            AddText("This report reviews the configuration and health of the Enforce Server, its Oracle database, and connected Detection Servers, and highlights potential issues.");

            // ===== ENVIRONMENT SUMMARY =====
            RenderEnvironmentSummary(c);

            // ===== FINDINGS / RECOMMENDATIONS =====
            RenderFindings(c);

            // ===== DETAILED FINDINGS =====
            RenderDetailedFindings(c);
        }

        private void RenderEnvironmentSummary(Ctx c)
        {
            AddHeading("Environment Summary", 1);

            AddHeading("Enforce Server", 2);
            // The first array becomes the table header and the rest become rows. With no agent
            // rows, the sum is 0 and "Total Agents" shows "0". A missing version row or a default
            // install date shows "Unknown".
            var rows = new List<string[]>
            {
                new[] { "Item", "Value" },
                new[] { "Enforce Version", c.EnforceVersion?.Version ?? "Unknown" },
                new[] { "Installed", c.EnforceVersion != null && c.EnforceVersion.DateInstalled != default ? c.EnforceVersion.DateInstalled.ToString("yyyy-MM-dd") : "Unknown" },
                new[] { "Total Agents", c.AgentVersions.Sum(a => a.Count).ToString() },
                new[] { "Total Incidents", c.TotalIncidents.ToString() }
            };
            AddTable(rows[0], rows.Skip(1));

            AddHeading("Agent Version Distribution", 2);
            // The pie keeps the database order, while the table below is sorted by count
            // descending. Versions with a count of zero or less are dropped from the pie by AddPie
            // but still listed in the table.
            AddPie("Agent Versions", c.AgentVersions.Select(a => (a.Version ?? "Unspecified", (double)a.Count)));
            AddTable(
                new[] { "Version", "Agent Count" },
                c.AgentVersions.OrderByDescending(a => a.Count).Select(a => new[] { a.Version ?? "Unspecified", a.Count.ToString() }));

            AddHeading("Detection Servers", 2);
            // The total comes from a separate single-value table and defaults to 0 when that table
            // is empty. It can therefore differ from the number of rows listed below it.
            AddText($"Total Detection Servers: {c.TotalDetectionServers}");
            AddTable(
                new[] { "Detection Server", "Host", "Version" },
                c.DetectionServers.Select(d => new[] { d.MonitorName, d.Host, d.DlpVersion }));
            // A second table over the same servers, built from a different source list. Its rows
            // are not matched to the version table above.
            AddTable(
                new[] { "Detection Server", "Host", "Installed Modules", "Channels" },
                c.BoxMonitorChannels.Select(b => new[] { b.MonitorName, b.Host, b.InstalledModules, b.Channels }));
        }

        private void RenderFindings(Ctx c)
        {
            AddHeading("Findings and Recommendations", 1);

            // ===== Check 1: Oracle 11.2.0.3 version =====
            RenderOracleVersionFinding(c);

            // ===== Check 2: Enforce/Detection version consistency =====
            RenderVersionEvaluationFinding(c);

            // ===== Check 3: Risky roles =====
            RenderRoleEvaluationFinding(c);
        }

        /// <summary>
        /// Emits nothing at all, not even a heading, when no instance row exists or its version is
        /// null or empty.
        /// </summary>
        private void RenderOracleVersionFinding(Ctx c)
        {
            var oracleVersion = c.OracleInstance?.Version;
            if (string.IsNullOrEmpty(oracleVersion))
                return;

            AddHeading("Oracle Database Version", 2);
            AddText("Oracle 11.2.0.3 is a known problematic version for use with Data Loss Prevention. Alvovio/Minetia recommends Oracle 11.2.0.4 or later.");

            var match = oracleVersion == "11.2.0.3.0";
            var severity = match ? "High" : "Ok";
            var reason = match
                ? $"The Oracle database version {oracleVersion} is known to cause issues with Data Loss Prevention. Upgrade to 11.2.0.4 or later."
                : $"The Oracle database version {oracleVersion} is not the known problematic version.";

            AddTable(new[] { "Status", "Details" }, new[] { new[] { severity, reason } });
        }

        private void RenderVersionEvaluationFinding(Ctx c)
        {
            AddHeading("Enforce and Detection Server Version Evaluation", 2);
            AddText("Detection Servers should be running the same version as the Enforce Server.");

            // An unparseable or missing Enforce version still produces an "Ok" row rather than a
            // warning. Version.TryParse accepts only two to four numeric components.
            if (c.EnforceVersion == null || !Version.TryParse(c.EnforceVersion.Version, out var enforceVersion))
            {
                AddTable(new[] { "Status", "Details" }, new[] { new[] { "Ok", "Unable to determine the Enforce Server version for comparison." } });
                return;
            }

            // Only strictly older servers are flagged; newer ones pass. A detection version that
            // fails to parse is silently excluded rather than flagged. Example: Enforce "15.8.0"
            // against a detection server at "15.8" flags that server. The missing build component
            // counts as lower than 0, so 15.8 < 15.8.0.
            var mismatches = c.DetectionServers
                .Where(d => Version.TryParse(d.DlpVersion, out var dv) && dv < enforceVersion)
                .ToList();

            if (mismatches.Count == 0)
            {
                AddTable(new[] { "Status", "Details" }, new[] { new[] { "Ok", "All Detection Servers are running the same version as the Enforce Server, or newer." } });
                return;
            }

            // A status row followed by one row per outdated server, each repeating the raw Enforce
            // version string.
            AddTable(new[] { "Status", "Details" }, new[] { new[] { "Medium", "One or more Detection Servers are running an older version than the Enforce Server." } });
            AddTable(
                new[] { "Detection Server", "Detection Version", "Enforce Version" },
                mismatches.Select(d => new[] { d.MonitorName, d.DlpVersion, c.EnforceVersion.Version }));
        }

        private void RenderRoleEvaluationFinding(Ctx c)
        {
            AddHeading("User Roles with Elevated Privileges", 2);
            AddText("Roles that can delete incidents or administer other users should be assigned carefully.");

            // Value3 must equal "Permissions" exactly. Value1 must match "Delete Incidents"
            // exactly, or start with "User Admin" in any case. A null Value1 is treated as empty
            // and never matches. Distinct collapses a role holding both permissions into one row.
            var flagged = c.Roles
                .Where(r => r.Value3 == "Permissions" &&
                            (r.Value1 == "Delete Incidents" || (r.Value1 ?? "").StartsWith("User Admin", StringComparison.OrdinalIgnoreCase)))
                .Select(r => r.Role)
                .Distinct()
                .ToList();

            if (flagged.Count == 0)
            {
                AddTable(new[] { "Status", "Details" }, new[] { new[] { "Ok", "No roles with elevated (Delete Incidents / User Admin) privileges were found." } });
                return;
            }

            AddTable(new[] { "Status", "Details" }, new[] { new[] { "Medium", "One or more roles have elevated (Delete Incidents / User Admin) privileges." } });
            // Lists role names only, not which permission caused each flag.
            AddTable(new[] { "Role" }, flagged.Select(r => new[] { r }));
        }

        private void RenderDetailedFindings(Ctx c)
        {
            AddHeading("Detailed Findings", 1);

            AddHeading("Top 10 Enforce Errors", 2);
            // Enforce errors and warnings go through the same leaderboard, which re-groups and
            // sums them by event code.
            RenderEventLeaderboard(c.EnforceErrors.Select(e => (e.EventCode, e.Param1, e.Param2, e.EventCount)));

            AddHeading("Top 10 Enforce Warnings", 2);
            RenderEventLeaderboard(c.EnforceWarnings.Select(e => (e.EventCode, e.Param1, e.Param2, e.EventCount)));

            AddHeading("Incidents by Type", 2);
            // The pie keeps source order and skips non-positive counts. The table lists every
            // type, sorted by count.
            AddPie("Incidents by Type", c.IncidentsByType.Select(i => (i.MessageSource, (double)i.TotalIncidents)));
            AddTable(
                new[] { "Message Source", "Total Incidents" },
                c.IncidentsByType.OrderByDescending(i => i.TotalIncidents).Select(i => new[] { i.MessageSource, i.TotalIncidents.ToString() }));

            AddHeading("Top 10 Policies Violated", 2);
            // Sorted and trimmed once, so the pie and the table show the same ten policies.
            var topPolicies = c.PoliciesViolated.OrderByDescending(p => p.NumIncidents).Take(10).ToList();
            AddPie("Top 10 Policies Violated", topPolicies.Select(p => (p.Policy, (double)p.NumIncidents)));
            AddTable(
                new[] { "Policy", "Incidents" },
                topPolicies.Select(p => new[] { p.Policy, p.NumIncidents.ToString() }));

            AddHeading("Top 10 Network Policy Violators", 2);
            // Each violator list is re-sorted and capped at ten here regardless of how many rows
            // the table holds.
            AddTable(
                new[] { "Sender", "Incidents" },
                c.NetworkViolators.OrderByDescending(v => v.NumIncident).Take(10).Select(v => new[] { v.Sender, v.NumIncident.ToString() }));

            AddHeading("Top 10 Endpoint Policy Violators", 2);
            AddTable(
                new[] { "Domain\\Username", "Incidents" },
                c.EndpointViolators.OrderByDescending(v => v.NumIncident).Take(10).Select(v => new[] { v.DomainUsername, v.NumIncident.ToString() }));

            AddHeading("Top 10 Discover Policy Violators (Known File Owner)", 2);
            AddTable(
                new[] { "File Owner", "Incidents" },
                c.DiscoverKnownOwnerViolators.OrderByDescending(v => v.NumIncident).Take(10).Select(v => new[] { v.FileOwner, v.NumIncident.ToString() }));

            AddHeading("Top 10 Discover Policy Violators (Unknown File Owner)", 2);
            AddTable(
                new[] { "Content Root Path", "Incidents" },
                c.DiscoverUnknownOwnerViolators.OrderByDescending(v => v.NumIncident).Take(10).Select(v => new[] { v.DiscoverContentRootPath, v.NumIncident.ToString() }));

            // ===== DETECTION SERVER BREAKDOWN =====
            RenderDetectionServerBreakdown(c);
        }

        /// <summary>
        /// Rendered as a level-2 subsection inside Detailed Findings, with level-3 headings below
        /// it.
        /// </summary>
        private void RenderDetectionServerBreakdown(Ctx c)
        {
            AddHeading("Detection Server Breakdown", 2);

            AddTable(
                new[] { "Detection Server", "Host", "Total Incidents" },
                c.IncidentsByDetectionServer.OrderByDescending(i => i.NumIncidents).Select(i => new[] { i.MonitorName, i.Host, i.NumIncidents.ToString() }));

            AddHeading("Top Policies Violated by Detection Server", 3);
            // The ten largest rows across all servers combined, not ten per server. A busy server
            // can fill every slot.
            AddTable(
                new[] { "Detection Server", "Host", "Policy", "Incidents" },
                c.PoliciesViolatedByDetectionServer.OrderByDescending(p => p.NumIncidents).Take(10)
                    .Select(p => new[] { p.MonitorName, p.HostName, p.PolicyName, p.NumIncidents.ToString() }));

            AddHeading("Top 10 Detection Server Errors", 3);
            // Grouped by server and event code pair, so the same code on two servers yields two
            // rows.
            RenderEventLeaderboardByServer(c.DetectionErrors.Select(e => (e.MonitorName, e.EventCode, e.Param1, e.Param2, e.EventCount)));

            AddHeading("Top 10 Detection Server Warnings", 3);
            RenderEventLeaderboardByServer(c.DetectionWarnings.Select(e => (e.MonitorName, e.EventCode, e.Param1, e.Param2, e.EventCount)));

            AddHeading("Agents Offline More Than 30 Days", 3);
            // Ascending order lists the longest-offline agents first. A default timestamp sorts
            // before every real date and prints as "Unknown".
            AddTable(
                new[] { "Detection Server", "Agent", "Last Connection" },
                c.AgentsOffline.OrderBy(a => a.LastConnectionTime)
                    .Select(a => new[] { a.MonitorName, a.AgentName, a.LastConnectionTime != default ? a.LastConnectionTime.ToString("yyyy-MM-dd") : "Unknown" }));
        }

        // Groups events by event code, sums their counts and renders a Top 10 pie + table.
        private void RenderEventLeaderboard(IEnumerable<(int EventCode, string Param1, string Param2, int Count)> events)
        {
            // Rows sharing an event code are merged and their counts summed. Param1 and Param2
            // come from the first row of the group only. Example: code 1002 with rows (count 5,
            // params A/B) and (count 3, params C/D) becomes one entry of 8 showing A/B.
            // OrderByDescending is stable, so tied totals keep first-appearance order before
            // Take(10).
            var grouped = events
                .GroupBy(e => e.EventCode)
                .Select(g => new { Key = g.Key, Count = g.Sum(e => e.Count), Sample = g.First() })
                .OrderByDescending(g => g.Count)
                .Take(10)
                .ToList();

            // Labels are the bare event codes. Groups whose summed count is zero or negative are
            // left out of the pie but still appear in the table.
            AddPie("Top 10", grouped.Select(g => (g.Key.ToString(), (double)g.Count)));
            AddTable(new[] { "Event Code", "Param 1", "Param 2", "Count" },
                grouped.Select(g => new[] { g.Key.ToString(), g.Sample.Param1, g.Sample.Param2, g.Count.ToString() }));
        }

        /// <summary>
        /// Same merge-and-rank logic as RenderEventLeaderboard, keyed on server plus code. It
        /// renders only a table, with no pie.
        /// </summary>
        private void RenderEventLeaderboardByServer(IEnumerable<(string MonitorName, int EventCode, string Param1, string Param2, int Count)> events)
        {
            // The top ten is taken over all server/code pairs together, so one server may supply
            // most rows.
            var grouped = events
                .GroupBy(e => (e.MonitorName, e.EventCode))
                .Select(g => new { g.Key.MonitorName, g.Key.EventCode, Count = g.Sum(e => e.Count), Sample = g.First() })
                .OrderByDescending(g => g.Count)
                .Take(10)
                .ToList();

            AddTable(new[] { "Detection Server", "Event Code", "Param 1", "Param 2", "Count" },
                grouped.Select(g => new[] { g.MonitorName, g.EventCode.ToString(), g.Sample.Param1, g.Sample.Param2, g.Count.ToString() }));
        }

        private void AddHeading(string title, int level)
        {
            // The level is passed through unchanged. This document uses 0 for the title and 1 to 3
            // for nested sections.
            SdDoc.Items.Add(new SectionTitle(title, level));
        }

        private void AddText(string text)
        {
            SdDoc.Items.Add(new Text(text));
        }

        /// <summary>
        /// Points with a value of zero or less are skipped and null labels become empty strings.
        /// The chart is appended only if at least one point survived.
        /// </summary>
        private void AddPie(string title, IEnumerable<(string Label, double Value)> pts)
        {
            var chart = new Chart(Chart.ChartKind.Pie3D, title);
            foreach (var p in pts)
            {
                if (p.Value > 0)
                    chart.Add(p.Label ?? "", p.Value);
            }
            if (chart.Points.Count > 0)
                SdDoc.Items.Add(chart);
        }

        /// <summary>
        /// The rows sequence is enumerated exactly once, so lazy LINQ queries passed in run here.
        /// Row arrays are expected to have as many entries as headers.
        /// </summary>
        private void AddTable(string[] headers, IEnumerable<string[]> rows)
        {
            var columns = headers.Select(h => new TableColumn(h)).ToList();
            var table = new Table(columns) { HeaderStyle = HeaderStyle };
            var any = false;
            foreach (var row in rows)
            {
                table.AddRow(row);
                any = true;
            }
            // Empty tables are not added, leaving a heading with nothing under it for sections
            // without data.
            if (any)
                SdDoc.Items.Add(table);
        }

        /// <summary>
        /// An in-memory snapshot of every database table the report reads, filled once in the
        /// constructor and never changed afterward.
        /// </summary>
        private sealed class Ctx
        {
            /// <summary>
            /// Null when the version table has no rows; render methods check for this before use.
            /// </summary>
            public readonly DlpEnforcePsDLPVersion EnforceVersion;
            public readonly List<DlpEnforcePsAgentVersions> AgentVersions;
            public readonly List<DlpEnforcePsDetectionServerVersion> DetectionServers;
            public readonly List<DlpEnforcePsBoxMonitorChannel> BoxMonitorChannels;
            /// <summary>
            /// Zero when its source table is empty, indistinguishable from a real count of zero.
            /// </summary>
            public readonly int TotalIncidents;
            public readonly int TotalDetectionServers;
            /// <summary>
            /// Null when no instance row exists, which causes the database version finding to be
            /// skipped entirely.
            /// </summary>
            public readonly DlpEnforcePsDatabaseInstanceInfo OracleInstance;
            public readonly List<DlpEnforcePsListofRoles> Roles;
            public readonly List<DlpEnforcePsSystemErrorsEnforce90DaysOld> EnforceErrors;
            public readonly List<DlpEnforcePsSystemWarningsEnforce90DaysOld> EnforceWarnings;
            public readonly List<DlpEnforcePsSystemErrorsDetection30Days> DetectionErrors;
            public readonly List<DlpEnforcePsSystemWarningsDetection30Days> DetectionWarnings;
            public readonly List<DlpEnforcePsIncidentsSortedByType> IncidentsByType;
            public readonly List<DlpEnforcePsPoliciesViolatedLast30Days> PoliciesViolated;
            public readonly List<DlpEnforcePsTop10NetworkPolicyViolators30Days> NetworkViolators;
            public readonly List<DlpEnforcePsTop10EndpointPolicyViolators30Days> EndpointViolators;
            public readonly List<DlpEnforcePsTop10DiscoverPolicyViolatorsKnFileOwn30Days> DiscoverKnownOwnerViolators;
            public readonly List<DlpEnforcePsTop10DiscoverPolicyViolatorsUnkFileOwn30Days> DiscoverUnknownOwnerViolators;
            public readonly List<DlpEnforcePsTotalIncidentsByDetectionServer> IncidentsByDetectionServer;
            public readonly List<DlpEnforcePsTop10PoliciesViolatedByDetectionServer30Days> PoliciesViolatedByDetectionServer;
            public readonly List<DlpEnforcePsAgentsOfflineGreaterThan30Days> AgentsOffline;

            /// <summary>
            /// Must run while the reader is open. ToList copies each table's rows into a list, so
            /// the snapshot stays usable after the reader is disposed.
            /// </summary>
            public Ctx(Database.IDbReader db)
            {
                // Single-row tables use FirstOrDefault: extra rows are ignored, and an empty table
                // yields null or, through the null-coalescing below, 0.
                EnforceVersion = db.All<DlpEnforcePsDLPVersion>().FirstOrDefault();
                AgentVersions = db.All<DlpEnforcePsAgentVersions>().ToList();
                DetectionServers = db.All<DlpEnforcePsDetectionServerVersion>().ToList();
                BoxMonitorChannels = db.All<DlpEnforcePsBoxMonitorChannel>().ToList();
                TotalIncidents = db.All<DlpEnforcePsTotalIncidents>().FirstOrDefault()?.TotalIncidents ?? 0;
                TotalDetectionServers = db.All<DlpEnforcePsTotalNumberOfDetectionServers>().FirstOrDefault()?.NumDetectionServers ?? 0;
                OracleInstance = db.All<DlpEnforcePsDatabaseInstanceInfo>().FirstOrDefault();
                Roles = db.All<DlpEnforcePsListofRoles>().ToList();
                EnforceErrors = db.All<DlpEnforcePsSystemErrorsEnforce90DaysOld>().ToList();
                EnforceWarnings = db.All<DlpEnforcePsSystemWarningsEnforce90DaysOld>().ToList();
                DetectionErrors = db.All<DlpEnforcePsSystemErrorsDetection30Days>().ToList();
                DetectionWarnings = db.All<DlpEnforcePsSystemWarningsDetection30Days>().ToList();
                IncidentsByType = db.All<DlpEnforcePsIncidentsSortedByType>().ToList();
                PoliciesViolated = db.All<DlpEnforcePsPoliciesViolatedLast30Days>().ToList();
                NetworkViolators = db.All<DlpEnforcePsTop10NetworkPolicyViolators30Days>().ToList();
                EndpointViolators = db.All<DlpEnforcePsTop10EndpointPolicyViolators30Days>().ToList();
                DiscoverKnownOwnerViolators = db.All<DlpEnforcePsTop10DiscoverPolicyViolatorsKnFileOwn30Days>().ToList();
                DiscoverUnknownOwnerViolators = db.All<DlpEnforcePsTop10DiscoverPolicyViolatorsUnkFileOwn30Days>().ToList();
                IncidentsByDetectionServer = db.All<DlpEnforcePsTotalIncidentsByDetectionServer>().ToList();
                PoliciesViolatedByDetectionServer = db.All<DlpEnforcePsTop10PoliciesViolatedByDetectionServer30Days>().ToList();
                AgentsOffline = db.All<DlpEnforcePsAgentsOfflineGreaterThan30Days>().ToList();
            }
        }
    }
}
