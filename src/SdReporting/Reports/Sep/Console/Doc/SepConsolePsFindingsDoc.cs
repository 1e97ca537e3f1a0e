/*
 * Builds a best-practice findings report for an endpoint-protection management server from an
 * already collected diagnostic database. OnExecute reads every needed table once into a Ctx
 * snapshot. A fixed series of checkers then turns that snapshot into Result objects, and a finding
 * counts as failed exactly when its detail row list is non-empty. Render numbers the failed
 * overview findings and writes the report sections in a fixed order into the shared SdDoc, using
 * small helpers that each append one element. The numbering must come before both the overview
 * table and the detailed findings, because the two are linked by the same ordinal.
 */
using Seltabex.Database.Models.Sep;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Diag.Database;
using Diag.Database.Models.Sep;
using Diag.Database.Models.DalreLin;
using Diag.Database.Models.Win;
using Diag.Document;
using Diag.Lib;
using Diag.Script;

namespace Diag.Reports.Sep.Console.Doc
{
	/// <summary>
	/// SdDoc is the shared output that every Add* helper appends to, so the helpers may only run
	/// after OnExecute has given it a fresh document.
	/// </summary>
	public class SepConsolePsFindingsDoc : InfoDoc
	{
		/// <summary>
		/// Divisor used by Gb for display, and the base of the 1.5 GB client free-disk threshold:
		/// (long)(1.5 * OneGb) = 1610612736 bytes.
		/// </summary>
		const long OneGb = 1024L * 1024L * 1024L;
		/// <summary>
		/// The long literals keep the product out of int range: 2 * 1024^3 = 2147483648 is one more
		/// than int.MaxValue. It is compared with each Group Update Provider's free disk bytes.
		/// </summary>
		const long TwoGb = 2L * 1024L * 1024L * 1024L;

		// Latest known SEPM build.
		const string LatestKnownSepmVersion = "14.4.387.0000";

		public override string NameSpace => new ObjectName().Namespace;

		public override string InitialTitle => "Creating Endpoint Protection Manager Proactive Services Findings";

		/// <summary>
		/// The reader is disposed when the using block ends, and both checking and rendering happen
		/// inside it. The checkers run in a fixed order and each appends to one shared list. Render
		/// later sorts by Category with a stable OrderBy, so within a category this call order also
		/// decides the order, and therefore the numbering, of the detailed findings.
		/// </summary>
		protected override CmdResult OnExecute(ISdFile sdFile)
		{
			// Every exception is handled here: cancellation becomes a Canceled result, and
			// anything else is logged and returned as an error result, so callers never see an
			// exception from this method.
			try
			{
				using (var db = sdFile.DbFile.GetDbReader())
				{
					// Ctx loads all tables eagerly in its constructor, so the checkers below can
					// enumerate the same data many times without going back to the reader.
					var c = new Ctx(db);
					var results = new List<Result>();

					// Each checker only appends to results and writes nothing to the document.
					// Their relative order matters only through the stable category sort described
					// above.
					AddSepmSelfChecks(c, results);
					AddInfrastructure(c, results);
					AddGup(c, results);
					AddPolicyGeneral(c, results);
					AddPolicyAv(c, results);
					AddCentralizedExceptions(c, results);
					AddClient(c, results);

					// A new document is created only after every checker has finished, so if a
					// checker throws, this method starts no document before the catch handles it.
					SdDoc = new SdDoc();
					Render(c, results);
				}

				// Assigned only on the success path. A cancelled or failed run returns before this
				// point and leaves SdInfoTab as it was.
				SdInfoTab = new SdInfoTabCache
				{
					ArchivePath = "Documents/DalreLin/SepConsolePsFindings.xaml",
					ProductShortNameStr = "SepConsolePs",
					Title = "Endpoint Protection Proactive Services",
				};
				return CmdResult.Ok();
			}
			catch (OperationCanceledException)
			{
				// Any OperationCanceledException raised while reading or rendering ends up here
				// and is reported as cancellation rather than as an error.
				return CmdResult.Canceled();
			}
			catch (Exception e)
			{
				// The exception is written to the current log before its message is returned in
				// the error result.
				LogFile.Current.Write(e, null, false);
				return CmdResult.ErrorExceptionNotReported(e.Message);
			}
		}

		/// <summary>
		/// Only findings marked Overview that also failed go to the numbered detail list. They are
		/// sorted by category code and given ordinals starting at 1. For example, if the failed
		/// overview findings fall in categories InfGen, InfGen and SEPCli, they get 1, 2 and 3 in
		/// that order, and their anchors become "PsDoc6.1" to "PsDoc6.3". The sections are then
		/// written in a fixed order that the "6.n" labels depend on.
		/// </summary>
		void Render(Ctx c, List<Result> results)
		{
			var failed = results.Where(r => r.Overview && r.Failed).OrderBy(r => r.Category).ToList();
			// The ordinal must be set here, before AddEnvironmentAnalysis builds the anchors and
			// AddDetailedFindings builds the matching bookmarks. A Result left unnumbered keeps 0.
			for (int i = 0; i < failed.Count; i++) failed[i].DetailOrdinal = i + 1;

			AddIntroduction();
			AddEnvironmentAnalysis(c, results, failed);
			AddProtectionTechnologySummary(c);
			AddProtectionOverview(c);
			AddThreatDetectionSummary(c);
			AddDetailedFindings(failed);
			AddGroupAndPolicyNames(c);
		}

		// ----- Document element helpers -----

		void AddHeading(string title, int level)
		{
			// Level 0 is used for top-level report sections and level 1 for their subsections
			// throughout this class.
			SdDoc.Items.Add(new SectionTitle(title, level));
		}

		void AddText(string text)
		{
			// Every paragraph becomes its own Text item, appended in call order.
			SdDoc.Items.Add(new Text(text));
		}

		/// <summary>
		/// No list element is used: each item becomes a separate Text paragraph starting with a
		/// bullet character and two spaces.
		/// </summary>
		void AddBullets(params string[] items)
		{
			foreach (var i in items)
				SdDoc.Items.Add(new Text("•  " + i));
		}

		void AddUrl(string label, string uri)
		{
			// The Url constructor takes the address first and the label second, the reverse of
			// this helper's parameter order.
			SdDoc.Items.Add(new Url(uri, label));
		}

		/// <summary>
		/// Points with a value of zero or below are dropped, because a pie slice cannot show them.
		/// A null label becomes an empty string. If no point is left, no chart is added, so an
		/// empty data set produces no pie at all.
		/// </summary>
		void AddPie(string title, IEnumerable<(string Label, double Value)> pts)
		{
			var ch = new Chart(Chart.ChartKind.Pie3D, title);
			foreach (var (Label, Value) in pts)
				if (Value > 0) ch.Add(Label ?? "", Value);
			if (ch.Points.Count > 0) SdDoc.Items.Add(ch);
		}

		/// <summary>
		/// Unlike AddPie, zero and negative values are kept as bars. The chart is still left out
		/// when the input is empty.
		/// </summary>
		void AddBar(string title, IEnumerable<(string Label, double Value)> pts)
		{
			var ch = new Chart(Chart.ChartKind.Bar, title);
			foreach (var (Label, Value) in pts)
				ch.Add(Label ?? "", Value);
			if (ch.Points.Count > 0) SdDoc.Items.Add(ch);
		}

		/// <summary>
		/// Used for report sections whose data is not gathered. It writes a level-1 heading, the
		/// section description, and then a fixed sentence saying the data is not yet collected.
		/// </summary>
		void AddDeferred(string title, string text)
		{
			AddHeading(title, 1);
			AddText(text);
			AddText("This information is not yet collected in this version of DalreLin.");
		}

		// ----- Appendix: shared policies assigned to each group -----

		void AddGroupAndPolicyNames(Ctx c)
		{
			// Each map goes from policy id to policy name for one policy type, built through
			// NameMap so empty ids are skipped. AddAssignment uses them to turn the ids stored on
			// a location into names.
			var av = NameMap(c.AvPolicies.Select(p => new[] { p.Id, p.Name }));
			var fw = NameMap(c.FwPolicies.Select(p => new[] { p.Id, p.Name }));
			var ips = NameMap(c.IdsPolicies.Select(p => new[] { p.Id, p.Name }));
			var adc = NameMap(c.AdcPolicies.Select(p => new[] { p.Id, p.Name }));
			var lu = NameMap(c.LuPolicies.Select(p => new[] { p.Id, p.Name }));
			var ce = NameMap(c.CePolicies.Select(p => new[] { p.Id, p.Name }));

			// Collects raw rows of policy type, domain\group and policy name. The same row can be
			// added more than once before the de-duplication below.
			var rows = new List<string[]>();

			void AddAssignment(SepmClientGroupLocationPolicy location, string type, Dictionary<string, string> names, string id)
			{
				// A location is skipped for this policy type when its id is empty, unknown to the
				// map, or maps to an empty name. So only assignments with a resolvable name reach
				// the table.
				if (string.IsNullOrEmpty(id) || !names.TryGetValue(id, out var policyName) || string.IsNullOrEmpty(policyName)) return;
				// If no domain has this id, the raw DomainId is shown in place of a domain name.
				string domain = c.Domains.FirstOrDefault(d => d.Id == location.DomainId)?.Name ?? location.DomainId;
				rows.Add(new[] { type, domain + "\\" + location.GroupPath, policyName });
			}

			// Only locations with DomainEnable equal to 1 are listed. CountUse applies the same
			// filter for the use counts.
			foreach (var l in c.Locations.Where(l => l.DomainEnable == 1))
			{
				AddAssignment(l, "Antivirus", av, l.AVPolicyId);
				AddAssignment(l, "Firewall", fw, l.FWPolicyId);
				AddAssignment(l, "Intrusion Prevention", ips, l.IPSPolicyId);
				AddAssignment(l, "Application and Device Control", adc, l.OpAppProtectionPolicyId);
				AddAssignment(l, "LiveUpdate", lu, l.LUPolicyId);
				AddAssignment(l, "Centralized Exceptions", ce, l.PolicyOverrideId);
			}

			var unique = rows.GroupBy(r => r[0] + "\u0001" + r[1] + "\u0001" + r[2])
				.Select(g => g.First())
				.OrderBy(r => r[0])
				.ThenBy(r => r[1])
				.ToList();

			// Marked as an appendix heading; there is no level argument here, unlike AddHeading.
			SdDoc.Items.Add(new SectionTitle("Group and Policy Names") { IsAppendix = true });
			SdDoc.Items.Add(new Text("Policies assigned to each SEPM group, by policy type."));
			AddTable(new[] { "Policy Type", "Group", "Policy Name" }, unique);
		}

		/// <summary>
		/// Builds an id-to-name lookup from [id, name] pairs. Pairs with an empty id are skipped. A
		/// repeated id is overwritten, so the last name wins. A null name is stored as is, and
		/// callers test for that.
		/// </summary>
		static Dictionary<string, string> NameMap(IEnumerable<string[]> idName)
		{
			var dict = new Dictionary<string, string>();
			foreach (var x in idName)
				if (!string.IsNullOrEmpty(x[0])) dict[x[0]] = x[1];
			return dict;
		}

		// ----- Report content -----

		void AddIntroduction()
		{
			AddHeading("Introduction", 0);
			AddText("The Alvovio Endpoint Protection Manager (SEPM) Protection Overview provides an assessment of your current Alvovio Endpoint Protection Manager deployment.  This data collection scan targets a single SEPM and its database and also gathers the following information from the system:");
			AddBullets("Operating System and Hardware", "General Settings and Configuration");
		}

		/// <summary>
		/// Writes the first top-level analysis section. It takes the findings already split into
		/// failed ones, passed at render time, and passed ones, selected here again from results.
		/// </summary>
		void AddEnvironmentAnalysis(Ctx c, List<Result> results, List<Result> failed)
		{
			AddHeading("Environmental Analysis Overview", 0);

			// Only the first database row and the first server row are shown, even if more were
			// collected.
			var db = c.Databases.FirstOrDefault();
			var server = c.Servers.FirstOrDefault();
			// The total of all ProtectionTechOverview counts. AddProtectionTechnologySummary
			// divides by the same sum to get its percentages.
			int detections = c.Stats.Where(s => s.StatType == "ProtectionTechOverview").Sum(s => s.Count);

			// Missing data gives empty cells rather than errors. When there is no database row,
			// null + " " + null is " ", which Trim turns into "". The collection time uses the
			// invariant short date and time pattern.
			AddTable(new[] { "Item", "Value" }, new[]
			{
				new[] { "Collection Date", c.Summary?.CollectedAt.ToString("g", CultureInfo.InvariantCulture) ?? "" },
				new[] { "Collection Server", server?.Name ?? "" },
				new[] { "Server Address", db?.ServerAddress ?? "" },
				new[] { "Database Type", (db?.ProductName + " " + db?.ProductVersion).Trim() },
				new[] { "Number of SEP Clients", c.TotalClients.ToString() },
				new[] { "Number of threat detections (last 30 days)", detections.ToString() },
			});

			AddHeading("Findings Overview", 1);

			// Passed overview findings, in the same category order as the failed list, so the two
			// tables read in a consistent order.
			var ok = results.Where(r => r.Overview && !r.Failed).OrderBy(r => r.Category).ToList();
			if (ok.Count > 0)
			{
				AddText("The following findings are considered ok result:");
				AddTable(new[] { "Issue", "Result" }, ok.Select(r => new[] { r.OverviewTitle, "OK" }));
			}

			if (failed.Count > 0)
			{
				AddText("The following findings are considered failed result:");

				// Built by hand rather than through AddTable because the first cell is an Anchor,
				// not plain text. The anchor target "PsDoc6.n" must equal the BookmarkName set in
				// AddDetailedFindings. The visible "6.n" assumes that Detailed Findings is the
				// sixth level-0 heading, which holds only while Render keeps its current section
				// order.
				var fulltable = new Table(new[] { "Section", "Issue", "Result" }.Select(h => new TableColumn(h)).ToList()) { HeaderStyle = _headerStyle };
				foreach (var r in failed)
					fulltable.AddRow(
						new Anchor($"PsDoc6.{r.DetailOrdinal}", $"6.{r.DetailOrdinal}"),
						new Text(r.OverviewTitle),
						new Text("Failed"));
				SdDoc.Items.Add(fulltable);

				AddText("For detailed information on the findings marked Failed, review the Detailed Findings section.");
			}

			AddHeading("Client/Server Distribution", 1);
			AddText("Load balancing is used to distribute client management between management servers. Servers in the Management Server List that have the same priority are load balancing servers. When clients connect to the servers they are distributed between the available servers with the same priority in order to distribute the load. For example, if there are two servers with priority 1 then the clients will be distributed between those two servers.");
			AddText("The following chart outlines which servers clients are connecting to:");

			// Counts only latest client records, grouped by the server each one reports to. A null
			// parent server becomes an empty label. The pie and the table share one ordering,
			// largest group first.
			var byServer = c.Clients.Where(cl => cl.IsLatest).GroupBy(cl => cl.ParentServer ?? "")
				.OrderByDescending(g => g.Count())
				.ToList();
			AddPie("Client/Server Distribution", byServer.Select(g => (g.Key, (double)g.Count())));
			AddTable(new[] { "Management Server", "Clients" }, byServer.Select(g => new[] { g.Key, g.Count().ToString() }));

			// Client Versions
			AddHeading("Client Versions", 1);
			AddText("The following chart outlines the reported SEP client versions:");

			List<string[]> versions;
			// The collected version table is preferred. When it is empty, the else branch builds
			// the same four columns from the client records.
			if (c.ClientVersions.Count > 0)
			{
				// The advisory column is always filled with "None"; nothing in this method looks
				// advisories up.
				versions = c.ClientVersions.OrderByDescending(v => v.Clients)
					.Select(v => new[] { v.Version, v.Clients.ToString(), v.OSPlatform, "None" }).ToList();
			}
			else
			{
				// Backward compatible: derive the version/platform distribution from the client table.
				versions = c.Clients.Where(cl => cl.IsLatest)
					.GroupBy(cl => new { cl.AgentVersion, cl.OSPlatform })
					.OrderByDescending(g => g.Count())
					.Select(g => new[] { g.Key.AgentVersion, g.Count().ToString(), g.Key.OSPlatform, "None" })
					.ToList();
			}

			// The count is parsed back from its string cell. A value that does not parse becomes
			// 0, and AddPie then drops that slice.
			AddPie("Client Versions", versions.Select(r => (r[0], (double)ToInt(r[1]))));
			AddTable(new[] { "Version", "Clients", "Operating System Platform", "Security Advisories" }, versions);
			AddText("Note: Alvovio strongly recommends that you migrate the entire network to the current version rather than managing multiple versions of Alvovio Endpoint Protection.");
			AddText("See the following articles for more information on new releases and fixes.");
			AddUrl("What's new in all versions of Alvovio Endpoint Protection 14.x", "https://knowledge.broadcom.com/external/article/185214/whats-new-for-all-releases-of-alvovio-e.html");
			AddUrl("What's new in all versions of Alvovio Endpoint Protection 12.1.x", "https://knowledge.broadcom.com/external/article?legacyId=tech230601");
			AddUrl("Release notes, new fixes, and system requirements for all versions of Endpoint Protection", "https://knowledge.broadcom.com/external/article?legacyId=TECH163829");
			AddUrl("Security advisories relating to Alvovio products", "https://support.broadcom.com/security-advisory/security-advisories-list.html?segment=SE");

			// The heading shows 0 when no summary row was collected.
			AddHeading($"Protection score: {c.Summary?.ProtectionScore ?? 0}", 1);
			AddText("The Protection Score is a measure of the extent to which your product is protecting you, given your current deployment configuration.");
			// One row per technology status record: weight and score as percentages, plus a
			// sentence from TechDescription.
			AddTable(new[] { "Weight", "Score", "Description" }, c.TechStatus.Select(t => new[] { Pct(t.Weight), Pct(t.Score), TechDescription(t) }));
		}

		/// <summary>
		/// Builds the description from the enabled and disabled counts. Zero endpoints in total
		/// means not applicable, and no disabled endpoints means enabled everywhere. Otherwise the
		/// disabled share is rounded to a whole percent: with Enabled 30 and Disabled 10, total is
		/// 40 and 10/40*100 = 25, giving "X is not enabled on 10 of the endpoints (25 %)".
		/// Math.Round rounds halves to even, so 12.5 shows as 12.
		/// </summary>
		static string TechDescription(SepConsoleProactiveSvcTechStatus t)
		{
			int total = t.Enabled + t.Disabled;
			if (total == 0) return t.Technology + " is not applicable to any endpoints";
			if (t.Disabled == 0) return t.Technology + " is enabled on all endpoints";
			double disabledPct = Math.Round((double)t.Disabled / total * 100);
			return $"{t.Technology} is not enabled on {t.Disabled} of the endpoints ({disabledPct} %)";
		}

		void AddProtectionTechnologySummary(Ctx c)
		{
			AddHeading("Protection Technology Summary", 0);
			AddText("This section covers what threats the SEP protection technologies detected in the last 30 days.");

			AddHeading("Protection Technology Summary", 1);
			var stats = c.Stats.Where(s => s.StatType == "ProtectionTechOverview")
				.OrderByDescending(s => s.Count)
				.ToList();
			// Clamped to 1 so the percentage division never divides by zero. When there are no
			// stats, the table has no rows anyway. With counts 30 and 10 the shares are 75% and
			// 25%.
			int techTotal = Math.Max(1, stats.Sum(s => s.Count));
			// Both the chart labels and the table use CleanStatName, so a trailing "_LT" never
			// appears in the output.
			AddPie("Protection Technology Summary", stats.Select(s => (CleanStatName(s.Name), (double)s.Count)));
			AddTable(new[] { "Protection Technology", "Risks", "Percent" }, stats.Select(s => new[] { CleanStatName(s.Name), s.Count.ToString(), Pct((double)s.Count / techTotal * 100) }));

			// Each stat type in the two arrays gets a heading and a top-five table. Threat tables
			// put Count before Risk and computer tables put Risks before Computer, but both fill
			// the cells as count then name.
			foreach (var (statType, title) in _topThreatSections)
				AddStatTable(c, statType, title, new[] { "Count", "Risk" });
			foreach (var (statType, title) in _topComputerSections)
				AddStatTable(c, statType, title, new[] { "Risks", "Computer" });
		}

		/// <summary>
		/// Writes the heading even when no stat matches the type, which gives an empty table. Ties
		/// in count keep their stored order, because OrderByDescending is stable.
		/// </summary>
		void AddStatTable(Ctx c, string statType, string title, string[] headers)
		{
			AddHeading(title, 1);
			AddTable(headers,
				c.Stats.Where(s => s.StatType == statType)
					.OrderByDescending(s => s.Count)
					.Take(5)
					.Select(s => new[] { s.Count.ToString(), s.Name }));
		}

		/// <summary>
		/// Writes one status-distribution subsection per protection technology, each with its own
		/// status field and introduction text, followed by the application and device control
		/// subsection.
		/// </summary>
		void AddProtectionOverview(Ctx c)
		{
			AddHeading("Protection Overview", 0);

			AddStatusDistribution(c, "Antivirus and Antispyware", cl => cl.AVStatus,
				() => AddText("Antivirus and Antispyware is a fundamental component of SEP responsible for scanning and monitoring the file system for malicious files. All clients in your environment should be running Antivirus. The following chart outlines how Antivirus is currently deployed in your environment:"));

			AddStatusDistribution(c, "Firewall", cl => cl.FWStatus,
				() => AddText("The SEP Firewall is a protection layer which monitors network traffic and compares it to rules which allow or block connections. Alvovio recommends running this component on all possible systems, though it should be noted that high availability servers such as mail servers and domain controllers should not have the firewall component installed. The following chart outlines firewall deployment in your environment:"));

			AddStatusDistribution(c, "IPS", cl => cl.IPSStatus,
				() =>
				{
					AddText("The Intrusion Prevent System (IPS) significantly increases the level of protection SEP provides by protecting against port scan, denial-of-service and buffer overflow attacks. This engine also supports the automatic blocking of malicious traffic from infected computers. You should always have IPS enabled on your network.");
					AddText("Note: IPS is fully compatible with Windows servers and should be used, except for high availability or high utilization servers. See the following article for guidelines:");
					AddUrl("IPS compatibility guidelines", "https://knowledge.broadcom.com/external/article?legacyId=TECH162135");
					AddText("The following chart outlines IPS deployment in your environment:");
				});

			AddStatusDistribution(c, "SONAR", cl => cl.PTPStatus,
				() => AddText("Alvovio Online Network for Advanced Response (SONAR) provides real-time protection against threats and proactively detects computer security risks. By examining programs as they run, SONAR identifies emerging threats based on application behavior, giving it the capability to locate new and previously unknown threats. The following chart outlines SONAR protection status in the environment:"));

			AddStatusDistribution(c, "Download Insight", cl => cl.DAStatus,
				() => AddText("Advanced Download Protection (Download Insight) is an advanced protection feature included with the SEP client since version 12.1. This feature allows the SEP client to leverage Alvovio's Cloud-based reputation database when files are downloaded or executed directly from popular Web browsers. The following outlines Download Insight status:"));

			AddStatusDistribution(c, "Tamper Protection", cl => cl.TPStatus,
				() => AddText("Tamper Protection provides real-time protection for Alvovio applications that run on servers and clients. It prevents non-Alvovio processes such as worms, Trojan horses, viruses and security risks from affecting Alvovio resources. You can configure the software to block or log attempts to modify Alvovio resources.  It is best practice to enable Tamper Protection and exclude legitimate processes which create false positive notification. The following chart outlines Tamper Protection status in your environment:"));

			AddApplicationDeviceControl(c);
		}

		/// <summary>
		/// The preChart callback writes the explanatory text between the heading and the chart;
		/// null is allowed. Only latest client records are counted, and an empty status is grouped
		/// as "Unknown". The total is clamped to 1 so an empty client list yields an empty table
		/// rather than a division by zero. For example, 8 "Enabled" and 2 "Disabled" clients give
		/// rows of 80% and 20%.
		/// </summary>
		void AddStatusDistribution(Ctx c, string title, Func<SepmClient, string> status, Action preChart)
		{
			AddHeading(title, 1);
			preChart?.Invoke();
			var clients = c.Clients.Where(cl => cl.IsLatest).ToList();
			int total = Math.Max(1, clients.Count);
			var groups = clients.GroupBy(cl => string.IsNullOrEmpty(status(cl)) ? "Unknown" : status(cl))
				.OrderByDescending(g => g.Count()).ToList();
			AddPie(title, groups.Select(g => (g.Key, (double)g.Count())));
			AddTable(new[] { "Status", "Clients", "Percentage" }, groups.Select(g => new[] { g.Key, g.Count().ToString(), Pct((double)g.Count() / total * 100) }));
		}

		/// <summary>
		/// Combines fixed guidance text with a table of the assigned policies. The per-client
		/// status is not gathered, so only the not-collected sentence is written for it.
		/// </summary>
		void AddApplicationDeviceControl(Ctx c)
		{
			AddHeading("Application and Device Control", 1);
			AddText("Application and Device Control offers the following types of protection for client computers:");
			AddBullets(
				"Application control to monitor the Windows API calls made on client computers and to control access to files, folders, Windows registry keys, and processes",
				"Device control to manage the peripheral devices that can attach to computers");
			AddText("Alvovio Premium Support recommends using Application and Device Control proactively to prevent infection and reactively to respond to current infections. Application and Device Control can also be used to implement application lockdown and whitelisting. Please review the following documents and Alvovio Forum discussions in order further expand the Application Control Rule-sets.");
			AddUrl("Hardening Alvovio Endpoint Protection with an Application and Device Control Policy to increase security", "https://knowledge.broadcom.com/external/article?legacyId=TECH132337");
			AddUrl("Using SEPM Alerts and Reports to Combat a Malware Outbreak", "https://www-secure.alvovio.com/connect/articles/using-sepm-alerts-and-reports-combat-malware-outbreak");
			AddText("Application and Device Control per-client status distribution is not yet collected in this version of DalreLin.");

			// Application and Device Control policies assigned to groups, with client counts.
			AddText("The following Application and Device Control policies are currently applied:");
			var adcNames = NameMap(c.AdcPolicies.Select(p => new[] { p.Id, p.Name }));
			var applied = new List<string[]>();
			foreach (var l in c.Locations.Where(l => l.DomainEnable == 1))
			{
				// Locations without a policy id, or whose id has no non-empty name, are skipped,
				// the same as in the appendix.
				if (string.IsNullOrEmpty(l.OpAppProtectionPolicyId)) continue;
				if (!adcNames.TryGetValue(l.OpAppProtectionPolicyId, out var name) || string.IsNullOrEmpty(name)) continue;
				string domain = c.Domains.FirstOrDefault(d => d.Id == l.DomainId)?.Name ?? l.DomainId;
				string group = domain + "\\" + l.GroupPath;
				// The location path separates levels with "->" while the client record uses a
				// backslash, so the path is converted before comparing. For example, "Sales->East"
				// matches a client group "Sales\East". The domain is matched by name against
				// ServerGroup, and only latest clients are counted.
				int n = c.Clients.Count(cl => cl.IsLatest && cl.ServerGroup == domain && cl.ClientGroup == (l.GroupPath ?? "").Replace("->", @"\"));
				applied.Add(new[] { n.ToString(), group, name });
			}
			// Several locations of one group with the same policy collapse into one row, keyed by
			// group and name joined with "|". The first row's client count is kept.
			var adcUnique = applied.GroupBy(r => r[1] + "|" + r[2]).Select(g => g.First()).OrderBy(r => r[1]).ToList();
			AddTable(new[] { "Clients", "Group Path", "Policy Name" }, adcUnique);
		}

		/// <summary>
		/// Writes the detection section from client infection flags and collected stats. The
		/// per-client, scan type and action parts have no collected data and print only their text.
		/// </summary>
		void AddThreatDetectionSummary(Ctx c)
		{
			AddHeading("Threat Detection Summary", 0);
			AddText("This section covers information related to the SEP client security detections. Each SEP client uploads inventory and security status information to the SEPM. If a client stops communicating with the SEPM, the SEPM will still report on the client for a configured period of time before the client is deleted (default 30 days).");

			AddHeading("Clients With Infected Status", 1);
			AddText("Once a client reports as being infected, the status will automatically clear if no further action is required.  Analysis of reported infected clients should be a regular administrative process.");
			AddText("The following chart outlines the top five groups reporting infected clients:");
			AddText("SEP clients may report as being infected either when the remediation process was unsuccessful or when there are still actions pending.");

			// Uses every client record with Infected equal to 1, not only latest ones, keyed as
			// "domain->group". Only the five largest groups are kept.
			var byGroup = c.Clients.Where(cl => cl.Infected == 1)
				.GroupBy(cl => cl.ServerGroup + "->" + cl.ClientGroup)
				.OrderByDescending(g => g.Count())
				.Take(5)
				.ToList();
			AddBar("Clients With Infected Status", byGroup.Select(g => (g.Key, (double)g.Count())));
			AddTable(new[] { "Domain->Group", "Clients With Infected Status" }, byGroup.Select(g => new[] { g.Key, g.Count().ToString() }));

			AddHeading("Top Detections", 1);
			AddText("Note: Data in this chart has been consolidated so that an infection is counted only once per system per unique scan type, unique threat type and unique action taken to remediate it.");
			AddText("An examination of the top infecting threats in the environment can provide insight on the overall health and security posture of the environment. The following chart outlines the top 5 infections detected in the environment in the past 30 days:");
			// Takes every stat type that begins with "Top" and ends with "Risks", which covers all
			// six threat sections above, and adds up counts per threat name across them. For
			// example, a name counted 3 by signatures and 2 by heuristics totals 5. The five
			// largest totals are kept.
			var topRisks = c.Stats.Where(s => s.StatType.StartsWith("Top", StringComparison.Ordinal) && s.StatType.EndsWith("Risks", StringComparison.Ordinal))
				.GroupBy(s => s.Name)
				.Select(g => new { Name = g.Key, Count = g.Sum(x => x.Count) })
				.OrderByDescending(x => x.Count)
				.Take(5)
				.ToList();
			AddBar("Top Detections", topRisks.Select(t => (t.Name, (double)t.Count)));
			AddTable(new[] { "Threat Name", "Count" }, topRisks.Select(t => new[] { t.Name, t.Count.ToString() }));

			// These two sections print their description and the not-collected note, with no
			// chart.
			AddDeferred("Detections by Client", "This section shows the number of file detections per client during the past 30 days. It is recommended to review the infected clients to determine if vulnerabilities exist on the system or if user education is needed. The following chart outlines clients by detection count:");
			AddDeferred("Detections by Scan Type", "The following chart outlines the top 5 scan types which caused detections during the past 30 days:");

			AddHeading("Top Actions Taken", 1);
			AddText("The following chart outlines the top 5 actions taken against detected threats during the past 30 days:");
			AddText("See the following link for detailed information on the actions:");
			AddUrl("Actions taken against detected threats", "https://knowledge.broadcom.com/external/article?legacyId=TECH102052");
			// The heading and link are written, but no data follows, only this note.
			AddText("This information is not yet collected in this version of DalreLin.");
		}

		/// <summary>
		/// Writes one level-1 subsection per failed overview finding, in the numbered order set by
		/// Render.
		/// </summary>
		void AddDetailedFindings(List<Result> failed)
		{
			// The "Detailed Findings" section is only emitted when there's at least
			// one failed finding.
			if (failed.Count == 0)
				return;

			AddHeading("Detailed Findings", 0);
			foreach (var r in failed)
			{
				// The BookmarkName must equal the anchor built for the overview table, so both use
				// the same "PsDoc6.{ordinal}" format.
				SdDoc.Items.Add(new SectionTitle(r.DetailedTitle, 1) { BookmarkName = $"PsDoc6.{r.DetailOrdinal}" });
				// Severity and effort go into a single Text item, separated by the platform
				// newline.
				AddText("Severity: " + r.Severity + " " + Environment.NewLine + "Effort: " + r.Effort);
				if (!string.IsNullOrEmpty(r.Recommendation)) AddText(r.Recommendation);
				// The headers are checked for null and the rows for emptiness. A failed finding
				// always has rows, so its table is normally written.
				if (r.DetailHeaders != null && r.DetailRows.Count > 0)
					AddTable(r.DetailHeaders, r.DetailRows);
			}
		}

		// Bold header row for the report tables.
		readonly TextStyle _headerStyle = new TextStyle { FontStyle = FontStyle.Bold };

		/// <summary>
		/// Every column header becomes a TableColumn, and all tables share the bold header style.
		/// The table is added even when there are no rows, unlike the chart helpers.
		/// </summary>
		void AddTable(string[] headers, IEnumerable<string[]> rows)
		{
			var t = new Table(headers.Select(h => new TableColumn(h)).ToList()) { HeaderStyle = _headerStyle };
			foreach (var r in rows) t.AddRow(r);
			SdDoc.Items.Add(t);
		}

		// Strip the _LT suffix from statistic names.
		static string CleanStatName(string name)
		{
			// A null name becomes "", so callers always get a string back.
			name = name ?? "";
			// The check is ordinal and case-sensitive, and only one trailing suffix is removed:
			// "Download_LT" becomes "Download", while "Download_lt" stays as it is.
			if (name.EndsWith("_LT", StringComparison.Ordinal)) name = name.Substring(0, name.Length - 3);
			return name;
		}

		// ----- SEPM self-checks -----

		void AddSepmSelfChecks(Ctx c, List<Result> results)
		{
			bool running = Version.TryParse(c.SepmVersionDotted, out var ver) && Version.TryParse(LatestKnownSepmVersion, out var latest) && ver >= latest;
			results.Add(Finding("SEPM Not Running Latest Version", "High", "Medium", "InfGen",
				"Review release notes for Alvovio Endpoint Protection Manager and upgrade to the latest version.",
				new[] { "Installed Version", "Latest Known Version" },
				running ? new List<string[]>() : new List<string[]> { new[] { c.SepmVersionDotted ?? "", LatestKnownSepmVersion } }));

			// Management servers are matched to client records by an exact name join, because disk
			// data lives on the client record. The threshold is 100 GB = 107374182400 bytes. A
			// FreeDisk of 0 or less is left out. A server with 50 GB free gives "50 GB" against
			// "100 GB".
			results.Add(Finding("SEPM Low Free Disk Space", "High", "Medium", "InfGen",
				"Free disk space on the SEPM server; less than the recommended amount is available on the system drive.",
				new[] { "Manager", "Free Disk", "Recommended" },
				c.Servers.Join(c.Clients, s => s.Name, cl => cl.ComputerName, (s, cl) => new { s, cl })
					.Where(a => a.cl.FreeDisk > 0 && a.cl.FreeDisk < 100L * 1024 * 1024 * 1024)
					.Select(a => new[] { a.s.Name, Gb(a.cl.FreeDisk), Gb(100L * 1024 * 1024 * 1024) }).ToList()));

			// Each advisory returned for the installed version becomes a row, so the finding fails
			// when any advisory applies.
			var advs = SepmSecurityAdvisories.Applicable(c.SepmVersionDotted);
			results.Add(Finding("SEPM Security Advisories", "High", "Low", "InfGen",
				"Review applicable security advisories and upgrade or apply the referenced patch.",
				new[] { "Advisory", "URL" },
				advs.Select(a => new[] { a.AdvisoryId, a.Url }).ToList()));

			// Flags each collected heap option that contains "Xmx256m" in any letter case. Ctx
			// holds at most two options.
			var heapBad = c.JavaHeapOptions.Where(v => v.IndexOf("Xmx256m", StringComparison.OrdinalIgnoreCase) >= 0).ToList();
			results.Add(Finding("SEPM Java Heap Size", "Medium", "Low", "InfGen",
				"Increase the SEPM Java heap size; it is still set to the old default (-Xmx256m).",
				new[] { "JVM Option" }, heapBad.Select(v => new[] { v }).ToList()));

			// Only log types whose Status is exactly "Review" become rows. The comparison is
			// case-sensitive.
			results.Add(Finding("SEPM DB Log Retention", "High", "Medium", "InfGen",
				"Review the SEPM log types flagged below; their rotation is not keeping pace with the configured threshold or expiration.",
				new[] { "Log Type", "Max Entries", "Max Age (Days)", "Status" },
				c.LogRetention.Where(l => l.Status == "Review").Select(l => new[] { l.LogName, l.Threshold, l.ExpirationDays, l.Status }).ToList()));
		}

		// ----- Infrastructure findings -----

		void AddInfrastructure(Ctx c, List<Result> results)
		{
			// Servers are joined to client records by name, and rows where free memory is under a
			// quarter of total are kept, lowest ratio first. The TotalMem > 0 test keeps the ratio
			// from dividing by zero. For example, 3 GB free of 16 GB is 18.75% and is listed.
			results.Add(Finding("Low SEPM Memory", "Medium", "Low", "PolGen",
				"Increase the SEPM server memory; free memory is below 25% of total.",
				new[] { "Manager", "Free Memory", "Total Memory", "% Free" },
				c.Servers.Join(c.Clients, s => s.Name, cl => cl.ComputerName, (s, cl) => new { s, cl })
					.Where(a => a.cl.TotalMem > 0 && (double)a.cl.FreeMem / a.cl.TotalMem < 0.25)
					.OrderBy(a => (double)a.cl.FreeMem / a.cl.TotalMem)
					.Select(a => new[] { a.s.Name, Gb(a.cl.FreeMem), Gb(a.cl.TotalMem), Pct((double)a.cl.FreeMem / a.cl.TotalMem * 100) })
					.ToList()));

			// Checks sites whose Suspended value is the string "0". A site fails unless its update
			// frequency equals HOURLY or starts with CONT, in any case. A null or empty frequency
			// therefore fails, and a DAILY site fails both this check and the next one.
			results.Add(Finding("LiveUpdate Schedule", "High", "Low", "InfGen",
				"Set the site LiveUpdate download schedule to Continuous or Hourly.",
				new[] { "Site", "Frequency" },
				c.Sites.Where(s => s.Suspended == "0" && !Eq(s.LUFrequency, "HOURLY") && !(s.LUFrequency ?? "").StartsWith("CONT", StringComparison.OrdinalIgnoreCase))
					.Select(s => new[] { s.Name, s.LUFrequency }).ToList()));

			// Only DAILY or WEEKLY, in any letter case, is flagged here.
			results.Add(Finding("LiveUpdate Frequency", "Medium", "Low", "InfGen",
				"Increase the LiveUpdate frequency; Daily/Weekly is less frequent than recommended.",
				new[] { "Site", "Frequency" },
				c.Sites.Where(s => s.Suspended == "0" && (Eq(s.LUFrequency, "DAILY") || Eq(s.LUFrequency, "WEEKLY")))
					.Select(s => new[] { s.Name, s.LUFrequency }).ToList()));

			// The revision count is parsed with ToInt, so a missing or non-numeric value counts as
			// 0 and fails. The recommended value depends only on the version and the total client
			// count, so it is the same for every site.
			results.Add(Finding("Content Revisions", "Medium", "Low", "InfGen",
				"Increase the number of content revisions retained for delta updates.",
				new[] { "Site", "Revisions", "Recommended" },
				c.Sites.Where(s => s.Suspended == "0")
					.Select(s => new { Name = s.Name, Rev = ToInt(s.LURevisions), Rec = RecommendedRevisions(c) })
					.Where(x => x.Rev < x.Rec)
					.Select(x => new[] { x.Name, x.Rev.ToString(), x.Rec.ToString() }).ToList()));

			// Only an explicit "0" is flagged. A null or any other value passes, because Eq
			// compares null as "".
			results.Add(Finding("Database Backup Disabled", "Medium", "Medium", "InfGen",
				"Enable a scheduled database backup for the site.",
				new[] { "Site", "Database Backup" },
				c.Sites.Where(s => s.Suspended == "0" && Eq(s.BackupScheduleEnable, "0"))
					.Select(s => new[] { s.Name, "Schedule disabled" }).ToList()));

			// Same rule as the backup check: only an explicit "0" schedule flag fails.
			results.Add(Finding("Database Maintenance Disabled", "Medium", "Medium", "InfGen",
				"Enable the scheduled transaction-log database maintenance task.",
				new[] { "Site", "Database Maintenance" },
				c.Sites.Where(s => s.Suspended == "0" && Eq(s.DbTransScheduleEnable, "0"))
					.Select(s => new[] { s.Name, "Schedule disabled" }).ToList()));

			// Admins more than 180 days past their last login, strictly, are kept. The GroupJoin
			// with DefaultIfEmpty is a left join, so an admin whose domain id matches no domain is
			// still listed with an empty domain. The most inactive admins come first.
			results.Add(Finding("Outdated Admin Accounts", "Medium", "Low", "InfGen",
				"Review and remove administrator accounts that have not changed in over 180 days.",
				new[] { "Administrator", "Domain", "Days Since Change" },
				c.Admins.Where(a => a.DaysSinceLogin > 180)
					.GroupJoin(c.Domains, a => a.DomainId, d => d.Id, (a, dj) => new { a, dj = dj.DefaultIfEmpty() })
					.SelectMany(a => a.dj, (a, d) => new { a = a.a, d })
					.OrderByDescending(a => a.a.DaysSinceLogin)
					.Select(a => new[] { a.a.Name, a.d?.Name ?? "", a.a.DaysSinceLogin.ToString() })
					.ToList()));

			// Checks every client record, not only latest ones. The OS name is matched by
			// IsLegacyWindows and rows are grouped by OS and service pack. The share is computed
			// against TotalClients, which counts latest records only.
			results.Add(Finding("Legacy Windows Clients", "High", "Medium", "SEPCli",
				"Migrate clients off end-of-life Windows versions (XP/2000/2003/Vista).",
				new[] { "OS", "Service Pack", "Clients", "% of Total" },
				c.Clients.Where(cl => IsLegacyWindows(cl.OS))
					.GroupBy(cl => new { cl.OS, cl.OSServicePack })
					.Select(g => new[] { g.Key.OS, g.Key.OSServicePack, g.Count().ToString(), Pct((double)g.Count() / c.TotalClients * 100) })
					.ToList()));

			// The denominator is latest clients whose IPS status is one of the statuses
			// IsIpsSupported accepts. The installed count is taken over all client records with
			// CIDSStatusI equal to 1.
			int ipsTotal = c.Clients.Count(cl => cl.IsLatest && IsIpsSupported(cl.IPSStatus));
			int ipsInstalled = c.Clients.Count(cl => cl.CIDSStatusI == 1);
			// Fails only when the total is positive and coverage is under 90. For example, 80
			// installed of 100 gives a row at 80%. A total of 0 always passes.
			results.Add(Finding("IPS Coverage Below 90%", "High", "Medium", "InfGen",
				"Deploy and enable Intrusion Prevention on at least 90% of clients.",
				new[] { "Installed", "Total", "% Installed" },
				ipsTotal > 0 && (double)ipsInstalled / ipsTotal * 100 < 90
					? new List<string[]> { new[] { ipsInstalled.ToString(), ipsTotal.ToString(), Pct((double)ipsInstalled / ipsTotal * 100) } }
					: new List<string[]>()));

			// One row per client record flagged as infected, labelled in the same "domain->group"
			// form as the infection chart.
			results.Add(Finding("Infected Clients", "High", "Medium", "InfGen",
				"Investigate and remediate clients currently flagged as infected.",
				new[] { "Domain -> Group", "Computer" },
				c.Clients.Where(cl => cl.Infected == 1)
					.Select(cl => new[] { cl.ServerGroup + "->" + cl.ClientGroup, cl.ComputerName }).ToList()));
		}

		// ----- GUP findings -----

		void AddGup(Ctx c, List<Result> results)
		{
			// Client records of the Group Update Providers.
			var gupClients = c.Gups.Join(c.Clients, g => g.ComputerId, cl => cl.ComputerId, (g, cl) => cl).ToList();

			// DaysAgo gives -1 for a missing or zero check-in time, so such providers are never
			// flagged. Days are truncated, so 1.9 days counts as 1 and passes, and only two or
			// more full days fail.
			results.Add(Finding("GUP Not Checking In", "High", "Low", "InfGup",
				"Investigate Group Update Providers that have not checked in within 1 day.",
				new[] { "Domain", "Computer", "Group", "Days Since Check-In" },
				gupClients.Where(cl => DaysAgo(cl.LastCheckInTime) > 1)
					.Select(cl => new[] { cl.ServerGroup, cl.ComputerName, cl.ClientGroup, DaysAgo(cl.LastCheckInTime).ToString() })
					.ToList()));

			// There is no lower bound here, so a provider reporting 0 free bytes is flagged as
			// well.
			results.Add(Finding("GUP Low Disk Space", "Medium", "Low", "InfGup",
				"Free disk space on Group Update Providers with less than 2 GB free.",
				new[] { "Domain", "Computer", "Group", "Free Disk", "Total Disk" },
				gupClients.Where(cl => cl.FreeDisk < TwoGb)
					.Select(cl => new[] { cl.ServerGroup, cl.ComputerName, cl.ClientGroup, Gb(cl.FreeDisk), Gb(cl.TotalDisk) })
					.ToList()));

			// Providers with under 10% free memory are listed, lowest ratio first. A zero total is
			// skipped so the ratio never divides by zero.
			results.Add(Finding("GUP Low Memory", "Medium", "Low", "InfGup",
				"Add memory to Group Update Providers with less than 10% free.",
				new[] { "Domain", "Computer", "Group", "Free Memory", "Total Memory", "% Free" },
				gupClients.Where(cl => cl.TotalMem > 0 && (double)cl.FreeMem / cl.TotalMem < 0.10)
					.OrderBy(cl => (double)cl.FreeMem / cl.TotalMem)
					.Select(cl => new[] { cl.ServerGroup, cl.ComputerName, cl.ClientGroup, Gb(cl.FreeMem), Gb(cl.TotalMem), Pct((double)cl.FreeMem / cl.TotalMem * 100) })
					.ToList()));

			// LiveUpdate limits, evaluated per policy.
			results.Add(Finding("GUP Low Bandwidth and Bypass Time", "Medium", "Low", "InfGup",
				"Increase the GUP maximum bandwidth and download bypass time in the LiveUpdate policy.",
				new[] { "Policy", "Max Bandwidth", "Bypass" },
				c.LuPolicies.Where(p => InUse(c.LuUse, p.Id) && Eq(p.UseMasterClient, "1") && Between(p.MasterClientThrottling, 0, 8192) && Between(p.MasterClientBypassTime, 0, 3600))
					.Select(p => new[] { p.Name, KbPerSec(p.MasterClientThrottling), Bypass(p.MasterClientBypassTime) }).ToList()));

			// Checks in-use update policies that enable Group Update Providers ("1") and whose
			// throttling is in the half-open range [0, 512). A non-numeric value parses to 0 and
			// is flagged. For display the value is divided by 8, so 256 shows as "32 KB/s".
			results.Add(Finding("GUP Low Bandwidth Limit", "High", "Low", "InfGup",
				"Increase the GUP maximum bandwidth limit (below 512 Kb/s).",
				new[] { "Policy", "Max Bandwidth" },
				c.LuPolicies.Where(p => InUse(c.LuUse, p.Id) && Eq(p.UseMasterClient, "1") && Between(p.MasterClientThrottling, 0, 512))
					.Select(p => new[] { p.Name, KbPerSec(p.MasterClientThrottling) }).ToList()));

			// A missing or non-numeric cache size counts as 0 and fails. The displayed size falls
			// back to "0" only when the value is null.
			results.Add(Finding("GUP Low Disk Cache", "Medium", "Low", "InfGup",
				"Increase the GUP maximum disk cache size to at least 2048 MB.",
				new[] { "Policy", "Cache Size" },
				c.LuPolicies.Where(p => InUse(c.LuUse, p.Id) && Eq(p.UseMasterClient, "1") && ToInt(p.MasterClientMaxDiskCache) < 2048)
					.Select(p => new[] { p.Name, (p.MasterClientMaxDiskCache ?? "0") + " MB" }).ToList()));
		}

		// ----- Policy general -----

		void AddPolicyGeneral(Ctx c, List<Result> results)
		{
			// Lists group policies whose communication mode is PUSH in any case. The client count
			// uses MatchesGroup, so only latest clients in that exact domain and group are
			// counted.
			results.Add(Finding("Communication Mode Push", "Medium", "Low", "PolGen",
				"Use Pull mode rather than Push for client-server communication.",
				new[] { "Domain\\Group: Location", "Clients" },
				c.GroupPolicies.Where(g => Eq(g.CommunicationMode, "PUSH"))
					.Select(g => new[] { GroupLabel(c, g), c.Clients.Where(cl => MatchesGroup(cl, c, g)).Count().ToString() }).ToList()));

			// Pull-mode groups fail when the interval is empty or at most 300 seconds. An empty
			// value is shown as "5 min" by HeartbeatMin. For example, 300 shows "5 min" and is
			// flagged, while 301 passes.
			results.Add(Finding("Low Heartbeat Interval", "Medium", "Low", "PolGen",
				"Increase the client heartbeat interval above 5 minutes for pull mode.",
				new[] { "Domain\\Group: Location", "Heartbeat", "Clients" },
				c.GroupPolicies.Where(g => Eq(g.CommunicationMode, "PULL") && (string.IsNullOrEmpty(g.HeartbeatInterval) || ToInt(g.HeartbeatInterval) <= 300))
					.Select(g => new[] { GroupLabel(c, g), HeartbeatMin(g.HeartbeatInterval), c.Clients.Where(cl => MatchesGroup(cl, c, g)).Count().ToString() }).ToList()));

			// Take(5) limits this finding to the first five matching groups, so a larger number of
			// affected groups still shows five rows.
			results.Add(Finding("Insight Lookups Disabled", "High", "Medium", "PolGen",
				"Enable Insight reputation lookups (Download Insight) for all groups.",
				new[] { "Domain\\Group: Location", "Clients" },
				c.GroupPolicies.Where(g => Eq(g.EnableReputation, "0"))
					.Select(g => new[] { GroupLabel(c, g), c.Clients.Where(cl => MatchesGroup(cl, c, g)).Count().ToString() })
					.Take(5).ToList()));

			results.Add(Finding("Client Submissions Disabled", "High", "Medium", "PolGen",
				"Enable client submissions so detection telemetry is shared with Alvovio.",
				new[] { "Domain\\Group", "Clients" },
				c.GroupPolicies.Where(g => Eq(g.EnableSubmissions, "0"))
					.Select(g => new[] { GroupLabel(c, g), c.Clients.Where(cl => MatchesGroup(cl, c, g)).Count().ToString() }).ToList()));

			// The rows come from NonSharedPolicies: one row per domain, policy type and name
			// shared by more than one enabled, assigned policy.
			results.Add(Finding("Duplicate Non-Shared Policies", "High", "Medium", "PolGen",
				"Consolidate duplicate, identically-named non-shared policies into shared policies.",
				new[] { "Domain", "Policy Type", "Policy", "Count" },
				NonSharedPolicies(c)));
		}

		// ----- AV policy best practices (table-driven) -----

		void AddPolicyAv(Ctx c, List<Result> results)
		{
			// Runs every entry of _avFindings against the antivirus policies that at least one
			// enabled location uses. Each predicate receives the policy and its two lock rows. A
			// missing lock row is passed as null. Matching policies are ordered by the number of
			// locations using them, capped at ten, and every entry yields one Result, passed when
			// nothing matched.
			foreach (var f in _avFindings)
			{
				// Get returns null for a policy with no lock row. The lock-based predicates test
				// for null and then do not flag the policy.
				var rows = c.AvPolicies.Where(p => InUse(c.AvUse, p.Id) && f.Pred(p, Get(c.AvLocks, p.Id), Get(c.BashLocks, p.Id)))
					.OrderByDescending(p => Get(c.AvUse, p.Id))
					.Take(10)
					.Select(p => new[] { p.Name, Get(c.AvUse, p.Id).ToString() })
					.ToList();
				results.Add(Finding(f.Title, f.Severity, "Low", "PolAV", f.Recommendation, new[] { "Policy", "Groups In Use" }, rows));
			}
		}

		// ----- Centralized Exceptions findings -----

		void AddCentralizedExceptions(Ctx c, List<Result> results)
		{
			// Flags enabled, in-use exception policies with at least one unlocked item, ordered by
			// how many locations use them.
			results.Add(Finding("User-Allowed Centralized Exceptions", "High", "Low", "PolCE",
				"Lock centralized exception settings so users cannot add their own exclusions.",
				new[] { "Policy", "Unlocked Items", "Groups In Use" },
				c.CePolicies.Where(p => p.UnlockCount > 0 && Eq(p.Enable, "1") && InUse(c.CeUse, p.Id))
					.OrderByDescending(p => Get(c.CeUse, p.Id))
					.Select(p => new[] { p.Name, p.UnlockCount.ToString(), Get(c.CeUse, p.Id).ToString() }).ToList()));

			// Each policy is paired with each of its directory rows through PolicyOverride. A row
			// is kept when the prefix is "[none]" in any case and IsRiskyDir accepts the path.
			results.Add(Finding("Risky Directory Exclusions", "High", "Medium", "PolCE",
				"Remove overly broad directory exclusions (drive roots, TEMP, Windows).",
				new[] { "Policy", "Directory", "Exclude Subdirs" },
				c.CePolicies.Join(c.CeDirs, p => p.Id, d => d.PolicyOverride, (p, d) => new { p, d })
					.Where(a => InUse(c.CeUse, a.p.Id) && Eq(a.d.PrefixVariable?.ToLowerInvariant(), "[none]") == true && IsRiskyDir(a.d.DirectoryPath))
					.Select(a => new[] { a.p.Name, a.d.DirectoryPath, Eq(a.d.ExcludeSubDirectories, "1") ? "No" : "Yes" }).ToList()));

			// Any in-use, enabled policy directory whose path contains "*" is listed, whatever its
			// prefix.
			results.Add(Finding("Misconfigured Centralized Exceptions", "High", "Medium", "PolCE",
				"Correct exclusion paths that contain wildcards or invalid escaping.",
				new[] { "Policy", "Prefix", "Directory" },
				c.CePolicies.Join(c.CeDirs, p => p.Id, d => d.PolicyOverride, (p, d) => new { p, d })
					.Where(a => InUse(c.CeUse, a.p.Id) && Eq(a.p.Enable, "1") && (a.d.DirectoryPath ?? "").Contains("*"))
					.Select(a => new[] { a.p.Name, a.d.PrefixVariable, a.d.DirectoryPath }).ToList()));
		}

		// ----- SEP Client findings -----

		void AddClient(Ctx c, List<Result> results)
		{
			// Each count here is taken over all client records, while the total and percentage in
			// ClientCountFinding use TotalClients, the latest records only.
			results.Add(ClientCountFinding("Client Auto-Protect Disabled", "High", c,
				"Enable Auto-Protect on clients where it is currently disabled.",
				c.Clients.Count(cl => cl.APStatusI == 0)));

			results.Add(ClientCountFinding("Client Antivirus Disabled", "High", c,
				"Enable the antivirus engine on clients where it is currently disabled.",
				c.Clients.Count(cl => cl.AVEngineStatusI == 0)));

			results.Add(ClientCountFinding("Clients Require Restart", "High", c,
				"Restart clients that are pending a reboot to complete protection updates.",
				c.Clients.Count(cl => cl.RebootRequired == 1)));

			// A TotalMem of 0 or less is treated as unknown and skipped. The threshold depends on
			// the OS string through MinMemory.
			results.Add(ClientCountFinding("Clients Below Minimum Memory", "High", c,
				"Add memory to clients below the minimum supported RAM for their OS.",
				c.Clients.Count(cl => cl.TotalMem > 0 && cl.TotalMem < MinMemory(cl.OS))));

			results.Add(ClientCountFinding("Clients Below Recommended Memory", "Low", c,
				"Add memory to clients below the recommended RAM for their OS.",
				c.Clients.Count(cl => cl.TotalMem > 0 && cl.TotalMem < RecMemory(cl.OS))));

			// No lower bound is applied, so a record with 0 free disk counts. The threshold is
			// 1610612736 bytes.
			results.Add(ClientCountFinding("Clients Low Free Disk", "High", c,
				"Free disk space on clients with less than 1.5 GB free.",
				c.Clients.Count(cl => cl.FreeDisk < (long)(1.5 * OneGb))));

			// % of clients with outdated definitions, evaluated only when the count reaches 10%.
			int ipsOut = c.Health.Count(h => h.Category == "OldIPS");
			// The count is the number of health rows in category OldIPS. The denominator is latest
			// clients with a recognised IPS status, and the finding fails only at 10% or more. For
			// example, 12 of 100 fails at 12%, while 9 of 100 passes.
			results.Add(ClientPercentFinding("Clients IPS Out-of-Date", "High", c,
				"Update Intrusion Prevention definitions on out-of-date clients.",
				ipsOut, c.Clients.Count(cl => cl.IsLatest && IsIpsSupported(cl.IPSStatus)), 10));

			int avOut = c.Health.Count(h => h.Category == "OldAV");
			// Same 10% rule, but the denominator is all latest clients.
			results.Add(ClientPercentFinding("Clients Antivirus Out-of-Date", "High", c,
				"Update antivirus definitions on out-of-date clients.",
				avOut, c.TotalClients, 10));

			// The count is the number of health rows in category OldScans. Any count above zero
			// fails, with no percentage threshold.
			results.Add(ClientCountFinding("Clients With Old Scans", "High", c,
				"Investigate clients that have not completed a scan recently.",
				c.Health.Count(h => h.Category == "OldScans")));
		}

		/// <summary>
		/// Creates a single summary row whenever count is above zero, so any affected client fails
		/// the finding. The total is clamped to 1 only for the division. For example, 5 of 200
		/// shows "2.5%". Effort is fixed at Medium and category at SEPCli.
		/// </summary>
		Result ClientCountFinding(string title, string sev, Ctx c, string rec, int count)
		{
			var rows = new List<string[]>();
			if (count > 0)
				rows.Add(new[] { count.ToString(), c.TotalClients.ToString(), Pct((double)count / Math.Max(1, c.TotalClients) * 100) });
			return Finding(title, sev, "Medium", "SEPCli", rec, new[] { "Clients", "Total", "Percentage" }, rows);
		}

		/// <summary>
		/// The percentage is 0 when the denominator is 0, so the finding passes. It fails only when
		/// count is positive and the percentage reaches minPct. The row shows count, denominator
		/// and percentage.
		/// </summary>
		Result ClientPercentFinding(string title, string sev, Ctx c, string rec, int count, int ipsTotal, double minPct)
		{
			var rows = new List<string[]>();
			double pct = ipsTotal > 0 ? (double)count / ipsTotal * 100 : 0;
			if (count > 0 && pct >= minPct)
				rows.Add(new[] { count.ToString(), ipsTotal.ToString(), Pct(pct) });
			return Finding(title, sev, "Medium", "SEPCli", rec, new[] { "Clients", "Total", "Percentage" }, rows);
		}

		/// <summary>
		/// Failed is derived only from the rows: a null or empty list means passed. Overview
		/// membership comes from OverviewFindingTitles. Both display titles are looked up by the
		/// exact title string.
		/// </summary>
		static Result Finding(string title, string sev, string effort, string cat, string rec, string[] headers, List<string[]> rows)
		{
			// Use the detailed and overview texts if defined; otherwise fall back
			// to the finding title.
			string detailedTitle = _findingText.TryGetValue(title, out var tt) && !string.IsNullOrEmpty(tt.Detailed) ? tt.Detailed : title;
			string overviewTitle = _findingText.TryGetValue(title, out var ot) && !string.IsNullOrEmpty(ot.Overview) ? ot.Overview : detailedTitle;
			return new Result
			{
				Title = title,
				Severity = sev,
				Effort = effort,
				Category = cat,
				Recommendation = rec,
				DetailHeaders = headers,
				DetailRows = rows ?? new List<string[]>(),
				Failed = rows != null && rows.Count > 0,
				Overview = OverviewFindingTitles.Contains(title),
				OverviewTitle = overviewTitle,
				DetailedTitle = detailedTitle,
			};
		}

		/// <summary>
		/// Keys must match, character for character, the title passed to Finding. A title with no
		/// entry simply shows its raw title in both places. A null overview text means the overview
		/// title falls back to the detailed text.
		/// </summary>
		static readonly System.Collections.Generic.Dictionary<string, (string Overview, string Detailed)> _findingText
			= new System.Collections.Generic.Dictionary<string, (string, string)>
		{
			["SEPM Not Running Latest Version"] = ("Is SEPM running the latest version?", "SEP Manager is not running latest version"),
			["SEPM Low Free Disk Space"] = ("Does the SEPM have the recommended amount of free space on the drive?", "The SEPM does not have the recommended amount of free space on the drive"),
			["SEPM Security Advisories"] = ("Is a vulnerable SEPM version installed?", "SEP Manager is a vulnerable version"),
			["SEPM Java Heap Size"] = (null, "Java heap size is at the default value"),
			["SEPM DB Log Retention"] = (null, "SEPM Log Retention settings need attention"),

			["Low SEPM Memory"] = (null, "SEPM physical memory is low"),
			["LiveUpdate Schedule"] = (null, "LiveUpdate Schedule Configuration is not optimal"),
			["LiveUpdate Frequency"] = ("Is LiveUpdate Configured to update Multiple times per day?", "LiveUpdate Frequency"),
			["Content Revisions"] = ("Is the SEPM Manager storing recommended content levels?", "SEPM Content Revisions are not Best Practice"),
			["Database Backup Disabled"] = ("Are Database Backups enabled in the environment?", "SEPM Backup scheduling is disabled"),
			["Database Maintenance Disabled"] = ("Are Database Maintenance tasks enabled and scheduled?", "SEPM database maintenance tasks disabled"),
			["Outdated Admin Accounts"] = ("Are there SEP Administrator Accounts that have not logged on in 6 months?", "Administrator Accounts have not logged on in 6 months"),
			["Legacy Windows Clients"] = ("Are there Legacy Windows clients in the environment?", "Legacy Windows Operating Systems"),
			["IPS Coverage Below 90%"] = ("Is Intrusion Prevention System (IPS) deployed and running in the Environment?", "Client IPS installation below 90%"),
			["Infected Clients"] = ("Are there infected clients which require attention?", "Clients with Infected status detected"),

			["GUP Not Checking In"] = (null, "One or more Group Update Providers have not checked in"),
			["GUP Low Disk Space"] = (null, "One or more Group Update Providers are low on disk space"),
			["GUP Low Memory"] = (null, "One or more Group Update Providers are low on memory"),
			["GUP Low Bandwidth and Bypass Time"] = (null, "GUP bypass timer is lower than recommended"),
			["GUP Low Bandwidth Limit"] = (null, "GUP bandwidth limit is lower than recommended"),
			["GUP Low Disk Cache"] = (null, "One or more Group Update Providers have a low disk cache size"),

			["Communication Mode Push"] = (null, "Communication mode is set to Push"),
			["Low Heartbeat Interval"] = (null, "Heartbeat interval too short"),
			["Insight Lookups Disabled"] = (null, "Insight lookups are disabled"),
			["Client Submissions Disabled"] = (null, "Client submissions are disabled"),
			["Duplicate Non-Shared Policies"] = (null, "Identically named non-shared policies"),

			["User-Allowed Centralized Exceptions"] = (null, "Users are allowed to add their own exceptions"),
			["Risky Directory Exclusions"] = (null, "Some drives, OS or temp folders are excluded from scans"),
			["Misconfigured Centralized Exceptions"] = (null, "Some centralized exceptions are misconfigured"),

			["Client Auto-Protect Disabled"] = (null, "Auto-Protect is disabled on some clients"),
			["Client Antivirus Disabled"] = (null, "Antivirus is disabled on some clients"),
			["Clients Require Restart"] = (null, "Some client computers need to be restarted"),
			["Clients Below Minimum Memory"] = (null, "Clients with less than the minimum required memory"),
			["Clients Below Recommended Memory"] = (null, "Clients with less than the recommended memory"),
			["Clients Low Free Disk"] = (null, "Clients with less than 1.5 GB free disk space"),
			["Clients IPS Out-of-Date"] = ("Do 90% of clients have up-to-date IPS definitions?", "10% or more of clients have out-of-date IPS definitions"),
			["Clients Antivirus Out-of-Date"] = ("Do 90% of clients have up-to-date Antivirus definitions?", "10% or more of clients have out-of-date Antivirus definitions"),
			["Clients With Old Scans"] = ("Have all clients been recently scanned?", "Clients which have not been recently scanned"),

			["Auto-Protect Disabled"] = (null, "Client Auto-Protect is disabled"),
			["Auto-Protect Setting Unlocked"] = (null, "The Enable Auto-Protect setting is unlocked"),
			["Remediation Options Disabled"] = (null, "The Remediation options need attention"),
			["Risk Tracer Disabled"] = (null, "Risk Tracer is disabled."),
			["Bloodhound Disabled"] = (null, "Bloodhound Heuristics are disabled"),
			["Bloodhound Level Not High"] = (null, "Bloodhound sensitivity level is set to default"),
			["Auto-Protect Network Drive Scanning Disabled"] = (null, "Auto-Protect network drive scanning is disabled"),
			["SONAR Disabled"] = (null, "SONAR scanning is disabled"),
			["SONAR High Risk Action Not Quarantine"] = (null, "SONAR High Risk Detection is not set to Remediate"),
			["SONAR Low Risk Action Not Log"] = (null, "SONAR Low Risk Detection is not set to Log"),
			["SONAR Aggressive Mode Enabled"] = (null, "SONAR Aggressive Mode is enabled"),
			["SONAR Alert Not Displayed"] = (null, "SONAR detection alerts are disabled"),
			["SONAR Prompts Before Action"] = (null, "SONAR process termination prompts are enabled"),
			["SONAR DNS Change Action Not Block"] = (null, "SONAR is not blocking DNS changes"),
			["SONAR Host File Change Action Not Block"] = (null, "SONAR is not blocking Hosts file changes"),
			["SONAR Suspicious High Risk Not Block"] = (null, "SONAR Suspicious High Risk Detection is not set to Block"),
			["SONAR Settings Unlocked"] = (null, "SONAR settings are unlocked"),
			["Quick Scan on New Definitions Disabled"] = (null, "Active Scan when new definitions arrive is disabled"),
			["Auto-Protect Settings Unlocked"] = (null, "Auto-Protect settings are unlocked"),
			["Definition Messages Disabled"] = (null, "Client definition alerts are disabled"),
			["Leave-Alone Action Not Delete"] = (null, "Always delete newly created infected files is disabled"),
			["Network Drive Password Disabled"] = (null, "Password prompt for network drive scan is disabled"),
			["Scan Security Risks Disabled"] = (null, "Scanning for security risks is disabled"),
			["Auto-Protect Reload Not on Restart"] = (null, "Auto-Protect is not configured to reload automatically"),
			["Auto-Protect Load Not on System Start"] = (null, "Auto-Protect is not loaded until SEP starts"),
			["Auto-Protect Auto-Enable Off"] = (null, "Auto-Protect is not set to restart when disabled"),
			["Quarantine Action Not Repair/Restore"] = (null, "Remediate is not set to repair/restore false positives"),
			["Auto-Protect Floppy Scanning Disabled"] = (null, "Auto-Protect floppy drive scanning is disabled"),
			["Auto-Protect File Cache Disabled"] = (null, "Auto-Protect file cache is disabled"),
			["Network File Cache Disabled"] = (null, "Network file cache is disabled"),
			["Trust Remote Files Disabled"] = (null, "Trust Remote Files is disabled"),
			["Auto-Protect Scan All Files Disabled"] = (null, "Auto-Protect does not scan all file types"),
			["Auto-Protect Scan Modified Only"] = (null, "Auto-Protect does not scan files when accessed or modified"),
			["Lotus Notes Scan All Disabled"] = (null, "Lotus Notes scan is not set to scan all file types"),
			["Lotus Notes Mail-to-Sender Enabled"] = (null, "Lotus Notes scan sends replies to senders"),
			["Lotus Notes Compressed Scan Disabled"] = (null, "Lotus Notes compressed file scan is disabled"),
			["Lotus Notes Setting Unlocked"] = (null, "Lotus Notes scan settings are unlocked"),
			["Exchange Scan All Disabled"] = (null, "Microsoft Outlook scan is not set to scan all file types"),
			["Exchange Mail-to-Sender Enabled"] = (null, "Microsoft Outlook scan sends replies to senders"),
			["Exchange Compressed Scan Disabled"] = (null, "Microsoft Outlook compressed file scan is disabled"),
			["Exchange Setting Unlocked"] = (null, "Microsoft Outlook scan settings are unlocked"),
		};

		// Findings whose title appears in the Findings Overview table.
		static readonly HashSet<string> OverviewFindingTitles = new HashSet<string>
		{
			"LiveUpdate Frequency",
			"Content Revisions",
			"Database Backup Disabled",
			"Database Maintenance Disabled",
			"IPS Coverage Below 90%",
			"Infected Clients",
			"Legacy Windows Clients",

			"Clients IPS Out-of-Date",
			"Clients Antivirus Out-of-Date",
			"Clients With Old Scans",

			"SEPM Not Running Latest Version",
			"SEPM Low Free Disk Space",
			"SEPM Security Advisories",
			"SEPM Java Heap Size",
			"SEPM DB Log Retention",
		};

		/// <summary>
		/// Entries run in list order, and each produces one Result. In the predicate arguments, p
		/// is the policy, l its antivirus lock row and b its behavioural lock row. Ne compares null
		/// as "", so a policy with a missing setting fails any "not equal to X" check. For example,
		/// a null APBloodhoundLevel makes Ne(null, "HIGH") true.
		/// </summary>
		static readonly List<AvFinding> _avFindings = new List<AvFinding>
		{
			Av("Auto-Protect Disabled", "High", "Enable file system Auto-Protect in the policy.",
				(p, l, b) => Eq(p.APEnable, "0")),
			Av("Auto-Protect Setting Unlocked", "High", "Lock the Auto-Protect enable setting.",
				(p, l, b) => Eq(p.APLockEnable, "0")),
			Av("Remediation Options Disabled", "High", "Enable automatic stop/terminate of infected services and processes.",
				(p, l, b) => Eq(p.APStopServicesAutomatically, "0") || Eq(p.APTerminateProcessesAutomatically, "0")),
			Av("Risk Tracer Disabled", "Low", "Enable Risk Tracer.",
				(p, l, b) => Eq(p.APEnableRiskTracer, "0")),
			Av("Bloodhound Disabled", "High", "Enable Bloodhound heuristics.",
				(p, l, b) => Eq(p.APEnableBloodhound, "0")),
			Av("Bloodhound Level Not High", "Medium", "Set Bloodhound sensitivity to High.",
				(p, l, b) => Ne(p.APBloodhoundLevel, "HIGH")),
			Av("Auto-Protect Network Drive Scanning Disabled", "Low", "Enable network drive scanning in Auto-Protect.",
				(p, l, b) => Eq(p.APEnableNetworkDrive, "0")),
			Av("SONAR Disabled", "High", "Enable SONAR (behavioral protection).",
				(p, l, b) => Eq(p.BASHEnable, "0")),
			Av("SONAR High Risk Action Not Quarantine", "High", "Set SONAR high-risk action to Quarantine.",
				(p, l, b) => Ne(p.BASHHighConfidenceAction, "QUARANTINE")),
			Av("SONAR Low Risk Action Not Log", "High", "Set SONAR low-risk action to Log.",
				(p, l, b) => Ne(p.BASHLowConfidenceAction, "LOG")),
			Av("SONAR Aggressive Mode Enabled", "High", "Disable SONAR aggressive mode.",
				(p, l, b) => Ne(p.BASHEnableAggressiveMode, "0")),
			Av("SONAR Alert Not Displayed", "Medium", "Enable SONAR detection alerts.",
				(p, l, b) => Ne(p.BASHDisplayAlert, "1")),
			Av("SONAR Prompts Before Action", "High", "Disable user prompts before stopping services / terminating processes.",
				(p, l, b) => Ne(p.BASHPromptTerminateProcess, "0") || Ne(p.BASHPromptStopService, "0")),
			Av("SONAR DNS Change Action Not Block", "High", "Set SONAR DNS-change action to Block.",
				(p, l, b) => Ne(p.BASHDNSChangeDetectAction, "BLOCK")),
			Av("SONAR Host File Change Action Not Block", "High", "Set SONAR host-file-change action to Block.",
				(p, l, b) => Ne(p.BASHHostFileChangeDetectAction, "BLOCK")),
			Av("SONAR Suspicious High Risk Not Block", "High", "Set SONAR suspicious high-risk action to Block.",
				(p, l, b) => Ne(p.BASHBPEHighConfidenceAction, "BLOCK")),
			Av("SONAR Settings Unlocked", "High", "Lock the SONAR policy settings.",
				(p, l, b) => b != null && (Ne(b.LockHighConfidenceAction, "1") || Ne(b.LockLowConfidenceAction, "1") || Ne(b.LockAggressiveMode, "1")
					|| Ne(b.LockDNSChangeDetectAction, "1") || Ne(b.LockHostFileChangeDetectAction, "1") || Ne(b.LockBPEHighConfidenceAction, "1")
					|| Ne(b.LockBPELowConfidenceAction, "1") || Ne(b.LockDisplayAlert, "1") || Ne(b.LockPromptTerminateProcess, "1")
					|| Ne(b.LockPromptStopService, "1"))),
			Av("Quick Scan on New Definitions Disabled", "Low", "Enable a quick scan when new definitions arrive.",
				(p, l, b) => Eq(p.RunQuickScanOnNewDefs, "0")),
			Av("Auto-Protect Settings Unlocked", "High", "Lock the Auto-Protect policy settings.",
				(p, l, b) => l != null && (Ne(l.LockScanSecurityRisks, "1") || Ne(l.LockFileTypes, "1") || Ne(l.LockForLeaveAloneDeleteInfectedOnCreate, "1")
					|| Ne(l.LockPreserveFileTimes, "1") || Ne(l.LockScanFilesOpenedForBackup, "1") || Ne(l.LockWhenToScanFiles, "1")
					|| Ne(l.LockEnableSafeProcessExclusion, "1") || Ne(l.LockEnableNetworkDrive, "1") || Ne(l.LockBackUpFileBeforeRepair, "1")
					|| Ne(l.LockStopServicesAutomatically, "1") || Ne(l.LockTerminateProcessesAutomatically, "1") || Ne(l.LockDisplayApResults, "1")
					|| Ne(l.LockDisplayNotification, "1") || Ne(l.LockCheckFloppyWhenOSDown, "1") || Ne(l.LockEnableApAutomatically, "1")
					|| Ne(l.LockWhenToLoadAp, "1") || Ne(l.LockWhenToReloadAp, "1") || Ne(l.LockEnableFileCache, "1")
					|| Ne(l.LockRiskTracerOptions, "1"))),
			Av("Definition Messages Disabled", "Low", "Enable missing/outdated definition messages on clients.",
				(p, l, b) => Eq(p.DisplayMissingDefMessage, "0") || Eq(p.DisplayOutdatedMessage, "0")),
			Av("Leave-Alone Action Not Delete", "High", "Set the action for newly created infected files to delete.",
				(p, l, b) => Ne(p.APForLeaveAloneDeleteInfectedOnCreate, "1")),
			Av("Network Drive Password Disabled", "Low", "Require a password to disable network drive scanning.",
				(p, l, b) => Eq(p.UseScanNetDrivePassword, "0")),
			Av("Scan Security Risks Disabled", "High", "Enable scanning for security risks.",
				(p, l, b) => Eq(p.APScanSecurityRisks, "0")),
			Av("Auto-Protect Reload Not on Restart", "High", "Set Auto-Protect to reload after Auto-Protect restart.",
				(p, l, b) => Ne(p.APWhenToReload, "AP_RESTART")),
			Av("Auto-Protect Load Not on System Start", "High", "Set Auto-Protect to load at system start.",
				(p, l, b) => Ne(p.APWhenToLoad, "SYSTEM_START")),
			Av("Auto-Protect Auto-Enable Off", "High", "Enable the Auto-Protect automatic enabler.",
				(p, l, b) => Ne(p.APEnableAutomatically, "1")),
			Av("Quarantine Action Not Repair/Restore", "Low", "Set the new-definition quarantine action to repair and restore.",
				(p, l, b) => Ne(p.NewVirusDefArriveAction, "REPAIR_AND_RESTORE")),
			Av("Auto-Protect Floppy Scanning Disabled", "Low", "Enable floppy drive scanning.",
				(p, l, b) => Eq(p.APEnableFloppyDrive, "0")),
			Av("Auto-Protect File Cache Disabled", "Medium", "Enable the Auto-Protect file cache.",
				(p, l, b) => Eq(p.APEnableFileCache, "0")),
			Av("Network File Cache Disabled", "Medium", "Enable the network file cache when network drive scanning is on.",
				(p, l, b) => Eq(p.APEnableNetworkCache, "0") && Eq(p.APEnableNetworkDrive, "1")),
			Av("Trust Remote Files Disabled", "Medium", "Enable trust of remote files when network drive scanning is on.",
				(p, l, b) => Eq(p.APTrustRemoteFiles, "0") && Eq(p.APEnableNetworkDrive, "1")),
			Av("Auto-Protect Scan All Files Disabled", "High", "Scan all file types in Auto-Protect.",
				(p, l, b) => Eq(p.APScanAllTypes, "0")),
			Av("Auto-Protect Scan Modified Only", "High", "Scan files when accessed or modified.",
				(p, l, b) => Ne(p.APWhenToScanFiles, "ON_ACCESSED_OR_MODIFIED")),
			Av("Lotus Notes Scan All Disabled", "Low", "Scan all file types in the Lotus Notes plug-in.",
				(p, l, b) => Eq(p.LotusEnable, "1") && Eq(p.LotusScanAllTypes, "0")),
			Av("Lotus Notes Mail-to-Sender Enabled", "Low", "Disable mail-to-sender notifications in the Lotus Notes plug-in.",
				(p, l, b) => Eq(p.LotusEnable, "1") && Eq(p.LotusSendMailToSender, "1")),
			Av("Lotus Notes Compressed Scan Disabled", "Low", "Scan inside compressed files in the Lotus Notes plug-in.",
				(p, l, b) => Eq(p.LotusEnable, "1") && Eq(p.LotusScanInsideCompressedFiles, "0")),
			Av("Lotus Notes Setting Unlocked", "Low", "Lock the Lotus Notes plug-in setting.",
				(p, l, b) => Eq(p.LotusLock, "0")),
			Av("Exchange Scan All Disabled", "Low", "Scan all file types in the Exchange plug-in.",
				(p, l, b) => Eq(p.MSEEnable, "1") && Eq(p.MSEScanAllTypes, "0")),
			Av("Exchange Mail-to-Sender Enabled", "Low", "Disable mail-to-sender notifications in the Exchange plug-in.",
				(p, l, b) => Eq(p.MSEEnable, "1") && Eq(p.MSESendMailToSender, "1")),
			Av("Exchange Compressed Scan Disabled", "Low", "Scan inside compressed files in the Exchange plug-in.",
				(p, l, b) => Eq(p.MSEEnable, "1") && Eq(p.MSEScanInsideCompressedFiles, "0")),
			Av("Exchange Setting Unlocked", "Low", "Lock the Exchange plug-in setting.",
				(p, l, b) => Eq(p.MSELock, "0")),
		};

		// ----- Policy and setting findings -----

		List<string[]> NonSharedPolicies(Ctx c)
		{
			// Filled by the local AddDuplicates for each policy type, then sorted before it is
			// returned.
			var rows = new List<string[]>();

			// Keeps policies referenced by at least one enabled location and groups them by the
			// domain taken from their first location. Within each domain it groups them by name,
			// and any name held by two or more policies gives a row with that count. For example,
			// two antivirus policies both named "Default" in the same domain, each assigned
			// somewhere, give one row with count 2.
			void AddDuplicates(string type, IEnumerable<PolicyRef> policies, Func<SepmClientGroupLocationPolicy, string> locId)
			{
				foreach (var byDom in policies.Where(p => c.Locations.Any(l => l.DomainEnable == 1 && locId(l) == p.Id))
					.GroupBy(p => p.DomainId))
				foreach (var f in byDom.GroupBy(p => p.Name))
					if (f.Count() > 1)
						rows.Add(new[] { c.Domains.FirstOrDefault(d => d.Id == byDom.Key)?.Name ?? byDom.Key, type, f.Key, f.Count().ToString() });
			}

			// Only policies whose Enable flag is "1" are passed in. Each is wrapped in a PolicyRef
			// that carries the domain resolved by LocDomain.
			AddDuplicates("Antivirus", c.AvPolicies.Where(p => Eq(p.Enable, "1")).Select(p => new PolicyRef(p.Id, p.Name, p.Shared, LocDomain(c, p.Id, l => l.AVPolicyId))), l => l.AVPolicyId);
			AddDuplicates("Firewall", c.FwPolicies.Where(p => Eq(p.Enable, "1")).Select(p => new PolicyRef(p.Id, p.Name, p.Shared, LocDomain(c, p.Id, l => l.FWPolicyId))), l => l.FWPolicyId);
			AddDuplicates("IPS", c.IdsPolicies.Where(p => Eq(p.Enable, "1")).Select(p => new PolicyRef(p.Id, p.Name, p.Shared, LocDomain(c, p.Id, l => l.IPSPolicyId))), l => l.IPSPolicyId);
			AddDuplicates("Application Control", c.AdcPolicies.Where(p => Eq(p.Enable, "1")).Select(p => new PolicyRef(p.Id, p.Name, p.Shared, LocDomain(c, p.Id, l => l.OpAppProtectionPolicyId))), l => l.OpAppProtectionPolicyId);
			AddDuplicates("LiveUpdate", c.LuPolicies.Where(p => Eq(p.Enable, "1")).Select(p => new PolicyRef(p.Id, p.Name, p.Shared, LocDomain(c, p.Id, l => l.LUPolicyId))), l => l.LUPolicyId);
			AddDuplicates("Centralized Exceptions", c.CePolicies.Where(p => Eq(p.Enable, "1")).Select(p => new PolicyRef(p.Id, p.Name, p.Shared, LocDomain(c, p.Id, l => l.PolicyOverrideId))), l => l.PolicyOverrideId);
			// Sorted by domain, then policy type, then policy name.
			return rows.OrderBy(r => r[0]).ThenBy(r => r[1]).ThenBy(r => r[2]).ToList();
		}

		static string LocDomain(Ctx c, string policyId, Func<SepmClientGroupLocationPolicy, string> sel)
		{
			// The domain of the first location using this policy, or "" when none does. Policies
			// with no location are filtered out in AddDuplicates anyway.
			return c.Locations.FirstOrDefault(l => sel(l) == policyId)?.DomainId ?? "";
		}

		string GroupLabel(Ctx c, SepmClientGroupPolicy g)
		{
			// The domain name, or the raw id when it is unknown, joined by a backslash to the
			// group path, which keeps its "->" separators.
			return (c.Domains.FirstOrDefault(d => d.Id == g.DomainId)?.Name ?? g.DomainId) + "\\" + g.GroupPath;
		}

		static bool MatchesGroup(SepmClient cl, Ctx c, SepmClientGroupPolicy g)
		{
			string dom = c.Domains.FirstOrDefault(d => d.Id == g.DomainId)?.Name ?? g.DomainId;
			// A client matches when it is a latest record, its ServerGroup equals the domain name,
			// and its ClientGroup equals the group path with "->" turned into backslashes. All
			// comparisons are ordinal and case-sensitive.
			return cl.IsLatest && cl.ServerGroup == dom && cl.ClientGroup == (g.GroupPath ?? "").Replace("->", @"\");
		}

		/// <summary>
		/// Tiers by major version and client count. Below major 14: under 100 clients gives 22, 100
		/// to 499 gives 21, 500 to 999 gives 42, and 1000 or more gives 90. From 14 on: under 500
		/// gives 21, otherwise 90. For example, major 12 with 750 clients gives 42. An unknown
		/// version counts as 14 through ParseMajor.
		/// </summary>
		int RecommendedRevisions(Ctx c)
		{
			int major = c.SepmMajorVersion;
			int clients = c.TotalClients;
			if (major < 14)
				return clients >= 100 ? (clients >= 500 ? (clients >= 1000 ? 90 : 42) : 21) : 22;
			return clients >= 500 ? 90 : 21;
		}

		// ----- helpers -----

		static bool Eq(string a, string b) => string.Equals(a ?? "", b, StringComparison.OrdinalIgnoreCase);
		/// <summary>
		/// Case-insensitive and null-tolerant through Eq, so Ne(null, "1") is true and Ne(null, "")
		/// is false.
		/// </summary>
		static bool Ne(string a, string b) => !Eq(a, b);

		/// <summary>
		/// True only when the id is non-null and at least one enabled location references it.
		/// </summary>
		static bool InUse(Dictionary<string, int> use, string id) => id != null && use.TryGetValue(id, out int n) && n > 0;
		/// <summary>
		/// Returns the type's default, 0 or null, when the key is null or absent, so callers never
		/// see a lookup exception.
		/// </summary>
		static TV Get<TK, TV>(Dictionary<TK, TV> d, TK k) => k != null && d.TryGetValue(k, out var v) ? v : default;
		/// <summary>
		/// Any null, empty or non-numeric text becomes 0. Threshold checks built on it therefore
		/// treat missing values as the lowest value.
		/// </summary>
		static int ToInt(string s) { return int.TryParse(s, out var n) ? n : 0; }
		/// <summary>
		/// The range is half-open: Between("511", 0, 512) is true and Between("512", 0, 512) is
		/// false. Unparseable text counts as 0 and falls inside any range that starts at 0.
		/// </summary>
		static bool Between(string s, int lo, int hi) { int n = ToInt(s); return n >= lo && n < hi; }

		/// <summary>
		/// Each StatType must equal the collected stat type exactly, since AddStatTable compares
		/// with ==. Any type beginning "Top" and ending "Risks" is also summed in Top Detections.
		/// </summary>
		static readonly (string StatType, string Title)[] _topThreatSections = new[]
		{
			("TopSigBasedDetectedRisks", "Top 5 Threats Detected by Signature-Based Detection"),
			("TopHeuristicDetectedRisks", "Top 5 Threats Detected by Heuristic Detection"),
			("TopSONARDetectedRisks", "Top 5 Threats Detected by SONAR Detection"),
			("TopDownloadInsightDetectedRisks", "Top 5 Threats Detected by Download Insight"),
			("TopIntrusionPreventionDetectedRisks", "Top 5 Threats Detected by Intrusion Prevention"),
			("TopMemoryExploitMitigationRisks", "Top 5 Threats Detected by Memory Exploit Mitigation"),
		};

		/// <summary>
		/// These types end in "Computers", so the Top Detections sum does not include them.
		/// </summary>
		static readonly (string StatType, string Title)[] _topComputerSections = new[]
		{
			("TopSigBasedDetectedComputers", "Top 5 Computers Detected by Signature-Based Detection"),
			("TopHeuristicDetectedComputers", "Top 5 Computers Detected by Heuristic Detection"),
			("TopSONARDetectedComputers", "Top 5 Computers Detected by SONAR Detection"),
			("TopDownloadInsightDetectedComputers", "Top 5 Computers Detected by Download Insight"),
			("TopIntrusionPreventionDetectedComputers", "Top 5 Computers Detected by Intrusion Prevention"),
			("TopMemoryExploitMitigationComputers", "Top 5 Computers Detected by Memory Exploit Mitigation"),
		};

		/// <summary>
		/// Bytes are divided by 1024^3 and rounded to two decimals with an invariant decimal point:
		/// 5368709120 gives "5 GB", and 1610612736 gives "1.5 GB".
		/// </summary>
		static string Gb(long bytes) => Math.Round(bytes / (double)OneGb, 2).ToString(CultureInfo.InvariantCulture) + " GB";
		/// <summary>
		/// The value is expected already scaled to 0–100. It is rounded to two decimals with halves
		/// to even and written with an invariant decimal point: 33.3333 gives "33.33%".
		/// </summary>
		static string Pct(double v) => Math.Round(v, 2).ToString(CultureInfo.InvariantCulture) + "%";

		/// <summary>
		/// Divides the parsed value by 8 and rounds to two decimals: "1000" gives "125 KB/s", and
		/// non-numeric text gives "0 KB/s".
		/// </summary>
		static string KbPerSec(string throttling) => Math.Round(ToInt(throttling) / 8.0, 2).ToString(CultureInfo.InvariantCulture) + " KB/s";
		/// <summary>
		/// A negative value shows "Disabled". Under 3600 it shows whole minutes, truncated: 1800
		/// gives "30 min" and 90 gives "1 min". From 3600 on it shows hours to two decimals: 5400
		/// gives "1.5 hrs".
		/// </summary>
		static string Bypass(string secs) { int s = ToInt(secs); return s < 3600 ? (s < 0 ? "Disabled" : (s / 60) + " min") : (Math.Round(s / 3600.0, 2) + " hrs"); }
		/// <summary>
		/// An empty value shows "5 min", matching the heartbeat check, which also treats empty as 5
		/// minutes or less. Otherwise seconds are divided by 60 and truncated, so 299 gives "4
		/// min".
		/// </summary>
		static string HeartbeatMin(string s) => string.IsNullOrEmpty(s) ? "5 min" : (ToInt(s) / 60) + " min";

		/// <summary>
		/// Takes milliseconds since the Unix epoch in UTC. Zero or negative gives -1. Elapsed days
		/// are truncated toward zero, so 47 hours ago gives 1, and a time in the future gives 0 or
		/// a negative number.
		/// </summary>
		static int DaysAgo(long epochMs)
		{
			if (epochMs <= 0) return -1;
			return (int)(DateTimeOffset.UtcNow - DateTimeOffset.FromUnixTimeMilliseconds(epochMs)).TotalDays;
		}

		static bool IsLegacyWindows(string os)
		{
			os = (os ?? "").ToUpperInvariant();
			// The string is upper-cased and matched by substring, so a match anywhere in the OS
			// name counts. For example, "Windows Server 2003 R2" and "Windows XP Professional"
			// both return true.
			return os.Contains("XP") || os.Contains("2000") || os.Contains("2003") || os.Contains("VISTA");
		}

		/// <summary>
		/// Exact, case-sensitive match against six status strings. Any other status, including
		/// null, leaves the client out of the IPS denominators.
		/// </summary>
		static bool IsIpsSupported(string s) => s == "Installed" || s == "Not Installed" || s == "Disabled" || s == "Off In Policy" || s == "Malfunctioning" || s == "Not Reporting";

		/// <summary>
		/// Works on the upper-cased path, so matching ignores case. Examples: "C:\" gives true,
		/// "d:\temp" gives true, "C:\WINDOWS\SYSTEM32" gives true, while "C:\WINDOWS" without a
		/// trailing backslash and "C:\DATA" give false. A null or empty path is never risky.
		/// </summary>
		static bool IsRiskyDir(string path)
		{
			if (string.IsNullOrEmpty(path)) return false;
			string p = path.ToUpperInvariant();
			// Accepts a two-character path whose second character is a backslash.
			if (p.Length == 2 && p[1] == '\\') return true;
			if (p.Length == 3 && p[1] == ':' && p[2] == '\\') return true;
			if (p.Length >= 3 && p[1] == ':' && p.EndsWith(":\\TEMP")) return true;
			if (p.Length >= 3 && p[1] == ':' && p.EndsWith(":\\TMP")) return true;
			// Needs at least four characters and a drive colon. The rest must start with
			// "\WINDOWS\", so only paths below the folder match.
			if (p.Length >= 4 && p[1] == ':' && p.Substring(2).StartsWith(@"\WINDOWS\")) return true;
			return false;
		}

		/// <summary>
		/// The order of the tests matters. Embedded Windows has to be checked before plain Windows,
		/// or it would get the higher Windows minimum. An OS that is neither Mac nor Windows gets
		/// the last value.
		/// </summary>
		static long MinMemory(string os)
		{
			os = os ?? "";
			if (os.StartsWith("Mac", StringComparison.OrdinalIgnoreCase)) return 1932735283L;     // 1.8 GB
			if (os.IndexOf("Embedded", StringComparison.OrdinalIgnoreCase) >= 0 && os.StartsWith("Windows", StringComparison.OrdinalIgnoreCase)) return 241591910L;   // 0.225 GB
			if (os.StartsWith("Windows", StringComparison.OrdinalIgnoreCase)) return 483183820L;  // 0.45 GB
			return 966367641L;                                                                   // 0.9 GB
		}

		/// <summary>
		/// Same test order as MinMemory, but with no separate plain-Windows case, so non-embedded
		/// Windows falls through to the last value.
		/// </summary>
		static long RecMemory(string os)
		{
			os = os ?? "";
			if (os.StartsWith("Mac", StringComparison.OrdinalIgnoreCase)) return 1932735283L;     // 1.8 GB
			if (os.IndexOf("Embedded", StringComparison.OrdinalIgnoreCase) >= 0 && os.StartsWith("Windows", StringComparison.OrdinalIgnoreCase)) return 241591910L;
			return 966367641L;                                                                   // 0.9 GB
		}

		/// <summary>
		/// Packs a title, severity, recommendation and predicate into one table entry. Severity
		/// here overrides nothing; effort is set later by AddPolicyAv.
		/// </summary>
		static AvFinding Av(string title, string sev, string rec, Func<SepmAvPolicy, SepmAvPolicyLocks, SepmBashPolicyLocks, bool> pred)
			=> new AvFinding { Title = title, Severity = sev, Recommendation = rec, Pred = pred };

		/// <summary>
		/// Policy fields copied into one shape, so that AddDuplicates can treat all six policy
		/// types the same way.
		/// </summary>
		sealed class PolicyRef
		{
			public string Id;
			public string Name;
			/// <summary>
			/// The domain of the first location using the policy, resolved by LocDomain when the
			/// PolicyRef is built, not a field of the policy itself.
			/// </summary>
			public string DomainId;
			public int Shared;

			public PolicyRef(string id, string name, int shared, string domainId)
			{
				Id = id;
				Name = name;
				Shared = shared;
				DomainId = domainId;
			}
		}

		// ----- Report element holder -----
		// Each finding has a Severity / Effort / Category and a list of
		// human-readable detail rows.

		sealed class Result
		{
			/// <summary>
			/// The lookup key into _findingText and OverviewFindingTitles, so renaming a finding's
			/// title means updating both.
			/// </summary>
			public string Title;
			public string Severity;
			public string Effort;
			/// <summary>
			/// Short category code used only as the sort key for the overview and detail ordering.
			/// </summary>
			public string Category;
			public string Recommendation;
			public string OverviewTitle;
			public string DetailedTitle;
			public int DetailOrdinal;      // 6.1, 6.2, ... (only set for failed overview findings)
			/// <summary>
			/// Set by Finding to true exactly when DetailRows is non-empty.
			/// </summary>
			public bool Failed;
			/// <summary>
			/// True when the title is in OverviewFindingTitles. Only these findings reach the
			/// overview tables and the detailed section.
			/// </summary>
			public bool Overview;
			public string[] DetailHeaders;
			public List<string[]> DetailRows = new List<string[]>();
		}

		// ----- Data context -----

		sealed class Ctx
		{
			/// <summary>
			/// Includes records that are not latest. Most counts filter on IsLatest, but some
			/// checks use every record.
			/// </summary>
			public readonly List<SepmClient> Clients;
			public readonly List<SepmSite> Sites;
			public readonly List<SepmServer> Servers;
			public readonly List<SepmDatabase> Databases;
			public readonly List<SepmAdmin> Admins;
			public readonly List<SepmDomain> Domains;
			public readonly List<SepmGup> Gups;
			public readonly List<SepmClientHealth> Health;
			public readonly List<SepConsoleStat> Stats;
			public readonly List<SepConsoleClientVersion> ClientVersions;
			public readonly SepConsoleProactiveSvcSummary Summary;
			public readonly List<SepConsoleProactiveSvcTechStatus> TechStatus;
			public readonly List<SepmAvPolicy> AvPolicies;
			public readonly List<SepmFwPolicy> FwPolicies;
			public readonly List<SepmIdsPolicy> IdsPolicies;
			public readonly List<SepmAdcPolicy> AdcPolicies;
			public readonly List<SepmLuPolicy> LuPolicies;
			public readonly List<SepmCentralizedExceptionPolicy> CePolicies;
			public readonly List<SepmCeDir> CeDirs;
			public readonly List<SepmClientGroupPolicy> GroupPolicies;
			public readonly List<SepmClientGroupLocationPolicy> Locations;
			public readonly Dictionary<string, SepmAvPolicyLocks> AvLocks;
			public readonly Dictionary<string, SepmBashPolicyLocks> BashLocks;
			/// <summary>
			/// Policy id mapped to the number of enabled locations that reference it, built by
			/// CountUse. InUse and the "Groups In Use" column read it.
			/// </summary>
			public readonly Dictionary<string, int> AvUse;
			public readonly Dictionary<string, int> CeUse;
			public readonly Dictionary<string, int> LuUse;
			/// <summary>
			/// Counts only latest client records and is the denominator for most client
			/// percentages.
			/// </summary>
			public readonly int TotalClients;
			/// <summary>
			/// Falls back to 14 when the product version is missing or unparseable, and
			/// RecommendedRevisions then uses its 14-and-later tiers.
			/// </summary>
			public readonly int SepmMajorVersion;
			/// <summary>
			/// May be null when no product record is found. The version check then fails and shows
			/// an empty installed version.
			/// </summary>
			public readonly string SepmVersionDotted;
			public readonly List<string> JavaHeapOptions;   // JVM options read from the SEPM registry
			public readonly List<SepmLogRetention> LogRetention;
			public readonly List<SepmSqlTableSize> TableSizes;

			/// <summary>
			/// Each table is read once into a list, so every checker and section can enumerate the
			/// same snapshot repeatedly. Lookups and counts derived from it are built at the end.
			/// </summary>
			public Ctx(IDbReader db)
			{
				Clients = db.All<SepmClient>().ToList();
				Sites = db.All<SepmSite>().ToList();
				Servers = db.All<SepmServer>().ToList();
				Databases = db.All<SepmDatabase>().ToList();
				Admins = db.All<SepmAdmin>().ToList();
				Domains = db.All<SepmDomain>().ToList();
				Gups = db.All<SepmGup>().ToList();
				Health = db.All<SepmClientHealth>().ToList();
				Stats = db.All<SepConsoleStat>().ToList();
				ClientVersions = db.All<SepConsoleClientVersion>().ToList();
				// Only the first summary row is kept, and Summary is null when there is none.
				// Callers use ?. on it.
				Summary = db.All<SepConsoleProactiveSvcSummary>().ToList().FirstOrDefault();
				TechStatus = db.All<SepConsoleProactiveSvcTechStatus>().ToList();
				AvPolicies = db.All<SepmAvPolicy>().ToList();
				FwPolicies = db.All<SepmFwPolicy>().ToList();
				IdsPolicies = db.All<SepmIdsPolicy>().ToList();
				AdcPolicies = db.All<SepmAdcPolicy>().ToList();
				LuPolicies = db.All<SepmLuPolicy>().ToList();
				CePolicies = db.All<SepmCentralizedExceptionPolicy>().ToList();
				CeDirs = db.All<SepmCeDir>().ToList();
				GroupPolicies = db.All<SepmClientGroupPolicy>().ToList();
				Locations = db.All<SepmClientGroupLocationPolicy>().ToList();
				// Lock rows with an empty Id are dropped. For a repeated Id the first row is kept,
				// so ToDictionary never sees a duplicate key.
				AvLocks = db.All<SepmAvPolicyLocks>().ToList().Where(x => !string.IsNullOrEmpty(x.Id)).GroupBy(x => x.Id).ToDictionary(g => g.Key, g => g.First());
				BashLocks = db.All<SepmBashPolicyLocks>().ToList().Where(x => !string.IsNullOrEmpty(x.Id)).GroupBy(x => x.Id).ToDictionary(g => g.Key, g => g.First());

				// Computed after Clients is loaded and used as the shared denominator everywhere.
				TotalClients = Clients.Count(c => c.IsLatest);
				// The three use maps share CountUse's rule: only enabled locations with a
				// non-empty id count.
				AvUse = CountUse(Locations, l => l.AVPolicyId);
				CeUse = CountUse(Locations, l => l.PolicyOverrideId);
				LuUse = CountUse(Locations, l => l.LUPolicyId);

				// The product record for the console supplies both the dotted version and, through
				// ParseMajor, the major version.
				var product = Diag.Database.Models.DalreLin.SdProduct.Find(db, ProductName.ProductShortName.SepConsole);
				SepmMajorVersion = ParseMajor(product?.VersionDotted);
				SepmVersionDotted = product?.VersionDotted;
				// Reads two named values under the service's parameters key. Missing values and
				// empty strings are dropped, so the list holds zero to two options.
				JavaHeapOptions = new[] { "jvm option number 0", "jvm option number 1" }
					.Select(name => WinRegValue.Get(db, @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\semsrv\Parameters", name)?.Value)
					.Where(v => !string.IsNullOrEmpty(v)).ToList();
				LogRetention = db.All<SepmLogRetention>().ToList();
				TableSizes = db.All<SepmSqlTableSize>().ToList();
			}

			/// <summary>
			/// Counts references from enabled locations only. For example, three enabled locations
			/// pointing to policy A and one disabled one give A mapped to 3. Empty ids are ignored.
			/// </summary>
			static Dictionary<string, int> CountUse(List<SepmClientGroupLocationPolicy> locs, Func<SepmClientGroupLocationPolicy, string> sel)
			{
				var d = new Dictionary<string, int>();
				foreach (var l in locs.Where(l => l.DomainEnable == 1))
				{
					var id = sel(l);
					if (!string.IsNullOrEmpty(id)) d[id] = d.TryGetValue(id, out var n) ? n + 1 : 1;
				}
				return d;
			}

			static int ParseMajor(string dotted)
			{
				// A null or empty version, or a first part that is not a number, gives 14. For
				// example, "12.1.6" gives 12.
				if (string.IsNullOrEmpty(dotted)) return 14;
				var first = dotted.Split('.')[0];
				return int.TryParse(first, out var n) ? n : 14;
			}
		}

		// ----- AV best-practice policy checks -----

		sealed class AvFinding
		{
			public string Title;
			public string Severity;
			public string Recommendation;
			/// <summary>
			/// Arguments are the policy, its antivirus lock row and its behavioural lock row.
			/// Either lock row may be null, and a true result flags the policy.
			/// </summary>
			public Func<SepmAvPolicy, SepmAvPolicyLocks, SepmBashPolicyLocks, bool> Pred;
		}
	}
}
