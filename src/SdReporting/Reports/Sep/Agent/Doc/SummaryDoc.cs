/*
 * Builds the endpoint protection agent summary document from the diagnostic database. OnExecute
 * loads a shared base document and reads the first SepAgentConfig. Only when that config exists
 * does it append sections, in this fixed order: the client summary, then a cloud or
 * console-managed block written by a helper chosen by IsCloudManaged, then protections, features,
 * subscriptions, definitions and engines. Each Write method appends a title and a table to
 * SdDoc.Items, so call order is document order. Cancellation gives a canceled result, and any
 * other exception is logged and returned as an error result.
 */
using Diag.Database;
using Diag.Database.Models.Sep;
using Diag.Database.Models.DalreLin;
using Diag.Document;
using Diag.Lib;
using Diag.Script;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Diag.Reports.Sep.Agent.Doc {
  public class SummaryDoc : InfoDoc {
    // --------------------------------------------------------
    // IScriptElementDescription
    // --------------------------------------------------------

    public override string NameSpace => new ObjectName().Namespace;

    // --------------------------------------------------------
    // ECmdResultDescription
    // --------------------------------------------------------

    public override string InitialTitle => "Creating Endpoint Protection Agent Summary";

    // --------------------------------------------------------
    // Methods
    // --------------------------------------------------------

    protected override CmdResult OnExecute(ISdFile sdFile) {
      // Cancellation returns a canceled result, and any other exception is logged and returned as
      // an error. In both cases SdInfoTab stays unset because it is assigned only after the
      // document is built.
      try {
        var documentPath = "Documents/DalreLin/SepAgentSummary.xaml";
        SdDoc = Resource.Load<SdDoc>("SdReporting", "Diag.Reports.SummaryDocBase.xaml");
        // The reader is disposed when this block ends, so every section that queries the database
        // must be written inside it.
        using (var dbReader = sdFile.DbFile.GetDbReader()) {
          var config = dbReader.All<SepAgentConfig>().FirstOrDefault();
          // With no agent config record, no sections are added and the result is still Ok, with
          // only the base document.
          if (config != null) {
            WriteSummary(SdDoc, config);
            // Both helpers write into the same document with the same reader. The cloud writer
            // takes sdFile in its constructor, while the console writer takes it in Write.
            if (config.IsCloudManaged) {
              new SummaryDocCloud(this, dbReader, sdFile, SdDoc, config).Write();
            } else {
              new SummaryDocSepm(this, dbReader, SdDoc, config).Write(sdFile);
            }

            // These sections are appended after the management block, so they appear below it in
            // the document.
            WriteProtections(SdDoc, dbReader, sdFile);
            WriteFeatures(SdDoc, dbReader, sdFile);
            WriteSubscriptions(SdDoc, dbReader, sdFile);
            WriteDefs(SdDoc, dbReader, sdFile);
            WriteEngines(SdDoc, dbReader, sdFile);
          }
        }

        // ArchivePath takes the documentPath set at the top of the method, alongside the agent
        // product key and the display title.
        SdInfoTab = new SdInfoTabCache {
          ArchivePath = documentPath,
          ProductShortNameStr = ProductName.ProductShortName.SepAgent.ToString(),
          Title = "Endpoint Protection Agent",
        };

        return CmdResult.Ok();
      } catch (OperationCanceledException) {
        return CmdResult.Canceled();
      } catch (Exception e) {
        LogFile.Current.Write(e);
        return CmdResult.ErrorExceptionNotReported(e.Message);
      }
    }

    void WriteSummary(SdDoc sdDoc, SepAgentConfig config) {
      sdDoc.Items.Add(new SectionTitle("Endpoint Protection Client Summary"));

      var section = new Table(new List<TableColumn> {
        new TableColumn("Name", true),
        new TableColumn("Value", true),
      }) {
        HeaderStyle = HeaderStyle,
      };

      section.AddRow("Version", CreateVersion(config));
      section.AddRow("Is Cloud Managed", CreateYesNo(config.IsCloudManaged));
      section.AddRow("Is Cloud Enrolled", CreateYesNo(config.IsCloudEnrolled));

      sdDoc.Items.Add(section);
    }

    /// <summary>
    /// Builds a readable label followed by the raw string in parentheses. For "14.2.5323.2000",
    /// majorMinor is "14.2". If ParseRuMp yields ru 2 and mp 0, the result is "14.2 RU2
    /// (14.2.5323.2000)", because a zero ru or mp drops that suffix.
    /// </summary>
    string CreateVersion(SepAgentConfig config) {
      // Extract major, minor, RU, MP parts and save to a user friendly string. i.e. 14.2 RU1 MP3
      var graphicVersion = config.Version ?? string.Empty;
      var tempArray = graphicVersion.Split('.');
      // A version without a dot, such as "14", is used whole. A null Version has become an empty
      // string, whose split has one element, so majorMinor is empty too.
      var majorMinor = tempArray.Length > 1 ? $"{tempArray[0]}.{tempArray[1]}" : graphicVersion;
      SepVersion.ParseRuMp(graphicVersion, out var ru, out var mp);

      var tempRu = ru == 0 ? string.Empty : $" RU{ru}";
      var tempMp = mp == 0 ? string.Empty : $" MP{mp}";
      return $"{majorMinor}{tempRu}{tempMp} ({graphicVersion})";
    }

    string CreateYesNo(bool value) {
      if (!value) {
        return "No";
      }
      return "Yes";
    }
  
    /// <summary>
    /// Definitions are sorted by Name. When there are none, the whole section is omitted, title
    /// included.
    /// </summary>
    void WriteDefs(SdDoc sdDoc, IDbReader dbReader, ISdFile sdFile) {
      var defs = dbReader.All<SepAgentDef>().OrderBy(p => p.Name).ToList();
      if (defs.Count == 0) return;

      sdDoc.Items.Add(new SectionTitle("Definitions"));

      // Rows are added after construction, and BeforeSerialize(sdFile) produces what the Table is
      // built from. The features, protections, subscriptions and engines sections follow the same
      // pattern.
      var table1 = new DataSourceXaml {
        Columns = new List<Column> {
          new Column { Name = "Name", Type = typeof(string), },
          new Column { Name = "Sequence", Type = typeof(string), },
        },
        IsCreatedBeforeSerialize = true
      };

      foreach (var def in defs) {
        table1.Rows.Add(new Row { def.Name, def.Sequence });
      }

      var tb1 = new Table(table1.BeforeSerialize(sdFile)) {
        HeaderStyle = HeaderStyle,
      };

      sdDoc.Items.Add(tb1);
    }

    /// <summary>
    /// Only features flagged IsDisplayed are listed, sorted by name. IsInstalled is rendered as
    /// "Installed" or "Not Installed".
    /// </summary>
    void WriteFeatures(SdDoc sdDoc, IDbReader dbReader, ISdFile sdFile) {
      var features = dbReader.All<SepAgentFeature>()
                              .Where(p => p.IsDisplayed)
                              .OrderBy(p => p.Name)
                              .ToList();
      if (features.Count == 0) return;

      sdDoc.Items.Add(new SectionTitle("Features"));

      var table1 = new DataSourceXaml {
        Columns = new List<Column> {
          new Column { Name = "Name", Type = typeof(string), },
          new Column { Name = "Status", Type = typeof(string), },
        },
        IsCreatedBeforeSerialize = true
      };

      foreach (var feature1 in features) {
        var status = feature1.IsInstalled ? "Installed" : "Not Installed";
        table1.Rows.Add(new Row { feature1.Name, status });
      }

      var tb1 = new Table(table1.BeforeSerialize(sdFile)) {
        HeaderStyle = HeaderStyle,
      };

      sdDoc.Items.Add(tb1);
    }

    /// <summary>
    /// Protections are sorted by ProtectionName and show EnabledStatusStr as the status. No rows
    /// means no section.
    /// </summary>
    void WriteProtections(SdDoc sdDoc, IDbReader dbReader, ISdFile sdFile) {
      var protections = dbReader.All<SepAgentProtection>().OrderBy(p => p.ProtectionName).ToList();
      if (protections.Count == 0) return;

      sdDoc.Items.Add(new SectionTitle("Protections"));

      var table1 = new DataSourceXaml {
        Columns = new List<Column> {
          new Column { Name = "Name", Type = typeof(string), },
          new Column { Name = "Status", Type = typeof(string), },
        },
        IsCreatedBeforeSerialize = true
      };

      foreach (var protection in protections) {
        table1.Rows.Add(new Row { protection.ProtectionName, protection.EnabledStatusStr });
      }

      var tb1 = new Table(table1.BeforeSerialize(sdFile)) {
        HeaderStyle = HeaderStyle,
      };

      sdDoc.Items.Add(tb1);
    }

    /// <summary>
    /// Unlike the other list sections, the title is added before any rows are looked up. An agent
    /// with no subscriptions therefore still gets an empty Subscriptions table.
    /// </summary>
    void WriteSubscriptions(SdDoc sdDoc, IDbReader dbReader, ISdFile sdFile) {
      sdDoc.Items.Add(new SectionTitle("Subscriptions"));

      var table1 = new DataSourceXaml {
        Columns = new List<Column> {
          new Column { Name = "Name", Type = typeof(string), },
          new Column { Name = "State", Type = typeof(string), },
          new Column { Name = "End Date", Type = typeof(string), },
        },
        IsCreatedBeforeSerialize = true
      };

      var subscriptions = dbReader.All<SepAgentSubscription>()
                            .OrderBy(p => p.SubscriptionName)
                            .ToList();
      foreach (var subscription in subscriptions) {
        table1.Rows.Add(new Row {
          subscription.SubscriptionName,
          subscription.SubscriptionState,
          subscription.SubscriptionServiceEndDate
        });
      }

      var tb1 = new Table(table1.BeforeSerialize(sdFile)) {
        HeaderStyle = HeaderStyle,
      };

      sdDoc.Items.Add(tb1);
    }

    /// <summary>
    /// Engines are listed by name with their version, and the section is skipped when none are
    /// recorded.
    /// </summary>
    void WriteEngines(SdDoc sdDoc, IDbReader dbReader, ISdFile sdFile) {
      var engines = dbReader.All<SepAgentEngine>().OrderBy(p => p.Name).ToList();
      if (engines.Count == 0) return;

      sdDoc.Items.Add(new SectionTitle("Engines"));

      var table1 = new DataSourceXaml {
        Columns = new List<Column> {
          new Column { Name = "Name", Type = typeof(string), },
          new Column { Name = "Version", Type = typeof(string), },
        },
        IsCreatedBeforeSerialize = true
      };

      foreach (var engine in engines) {
        table1.Rows.Add(new Row { engine.Name, engine.Version });
      }

      var tb1 = new Table(table1.BeforeSerialize(sdFile)) {
        HeaderStyle = HeaderStyle,
      };

      sdDoc.Items.Add(tb1);
    }

    /// <summary>
    /// Bold header style shared by every table this class builds. It is internal, so other types in
    /// the assembly can read it.
    /// </summary>
    internal TextStyle HeaderStyle { get; } = new TextStyle { FontStyle = FontStyle.Bold, };
  }
}
