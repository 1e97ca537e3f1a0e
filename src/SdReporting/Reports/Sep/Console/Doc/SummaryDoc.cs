/*
 * Builds the endpoint protection console summary document with three sections in order: version
 * and cloud enrollment, database connection details taken from a stored root XML file, and the
 * ports recorded for the console product. OnExecute reads the first SepConsoleConfig and passes it
 * to the first two writers while one database reader stays open. WriteDatabaseConfig relies on
 * GetValues to flatten the XML's Resource attributes into a dictionary, and it leaves the section
 * out when any step fails. Cancellation and other exceptions become canceled or logged error
 * results.
 */
using Diag.Database;
using Diag.Database.Models.Network;
using Diag.Database.Models.Sep;
using Diag.Database.Models.DalreLin;
using Diag.Document;
using Diag.Lib;
using Diag.Script;
using Realms;
using System;
using System.Linq;
using System.Xml.Linq;

namespace Diag.Reports.Sep.Console.Doc {
  public class SummaryDoc : InfoDoc {
    // --------------------------------------------------------
    // IScriptElementDescription
    // --------------------------------------------------------

    public override string NameSpace => new ObjectName().Namespace;

    // --------------------------------------------------------
    // ECmdResultDescription
    // --------------------------------------------------------

    public override string InitialTitle => "Creating Endpoint Protection Console Summary";

    // --------------------------------------------------------
    // Methods
    // --------------------------------------------------------

    protected override CmdResult OnExecute(ISdFile sdFile) {
      try {
        var documentPath = "Documents/DalreLin/SepConsoleSummary.xaml";
        SdDoc = Resource.Load<SdDoc>("SdReporting", "Diag.Reports.SummaryDocBase.xaml");
        using (var dbReader = sdFile.DbFile.GetDbReader()) {
          var config = dbReader.All<SepConsoleConfig>().FirstOrDefault();
          WriteSummary(SdDoc, dbReader, config);
          WriteDatabaseConfig(SdDoc, dbReader, sdFile, config);
          WritePorts(SdDoc, dbReader);
        }

        SdInfoTab = new SdInfoTabCache {
          ArchivePath = documentPath,
          ProductShortNameStr = ProductName.ProductShortName.SepConsole.ToString(),
          Title = "Endpoint Protection Console",
        };

        return CmdResult.Ok();
      } catch (OperationCanceledException) {
        return CmdResult.Canceled();
      } catch (Exception e) {
        LogFile.Current.Write(e);
        return CmdResult.ErrorExceptionNotReported(e.Message);
      }
    }

    void WriteSummary(SdDoc sdDoc, IDbReader dbReader, SepConsoleConfig sepmConfig) {
      var section = new Table(new System.Collections.Generic.List<TableColumn> {
        new TableColumn("Name", true),
        new TableColumn("Value", true),
      }) {
        HeaderStyle = HeaderStyle,
      };

      // The ?. leaves the version null when no console product record is found, and the row is
      // still added.
      var version = SdProduct.Find(dbReader, ProductName.ProductShortName.SepConsole)?.VersionDotted;
      section.AddRow("Version",version);
      section.AddRow("Cloud", sepmConfig.IsCloudEnrolled ? "Enrolled " : "Not enrolled");

      sdDoc.Items.Add(new SectionTitle("Endpoint Protection Console Summary"));
      sdDoc.Items.Add(section);
    }

    void WriteDatabaseConfig(SdDoc sdDoc, IDbReader dbReader, ISdFile sdFile, SepConsoleConfig sepmConfig) {
      // Each early return here drops the whole Database section: no map entry for the root XML, a
      // file that cannot be read, or XML that GetValues could not turn into a dictionary.
      var rootXmlFile = dbReader.Find<SdMap>("SepConsole.File.RootXml");
      if (rootXmlFile == null) return;
      if (!TextFile.TryReadToStr(rootXmlFile.Value, dbReader, sdFile, out var rootXml)) return;
      var values = GetValues(rootXml);
      if (values == null) return;

      var section = new Table(new System.Collections.Generic.List<TableColumn> {
        new TableColumn("Name", true),
        new TableColumn("Value", true),
      }) {
        HeaderStyle = HeaderStyle,
      };
      section.AddRow("Type", sepmConfig.DatabaseProductName);

      if (values.TryGetValue("url", out var databaseUrl)) {
        var databaseUrlItems = databaseUrl.Split(';');

        var hostAndPort = databaseUrlItems.FirstOrDefault(p => p.StartsWith("jdbc"));
        if (!hostAndPort.IsNullOrEmpty()) {
          var values2 = hostAndPort.Split(':');
          if (values2.Length > 2) section.AddRow("Host", values2[2].Replace("/", string.Empty));
        }

        var databaseInstance = databaseUrlItems.FirstOrDefault(p => p.StartsWith("instanceName"));
        if (!databaseInstance.IsNullOrEmpty()) {
          // The item is passed to BisectAt with '=', and the out value it returns is what the
          // Instance row shows.
          databaseInstance.BisectAt('=', false, out var tempInstance);
          section.AddRow("Instance", tempInstance);
        }

        var databaseName = databaseUrlItems.FirstOrDefault(p => p.StartsWith("databaseName"));
        if (!databaseName.IsNullOrEmpty()) {
          databaseName.BisectAt('=', false, out var temp);
          section.AddRow("Name", temp);
        }
      }

      // User and Version rows come after the url-derived rows, so the table follows this order.
      if (values.TryGetValue("username", out var databaseUser)) section.AddRow("User", databaseUser);
      section.AddRow("Version", sepmConfig.DatabaseProductVersion);

      sdDoc.Items.Add(new SectionTitle("Database"));
      sdDoc.Items.Add(section);
    }

    /// <summary>
    /// Collects every attribute of each top-level Resource element into one dictionary keyed by
    /// local name. A parse error returns null, and so does the same attribute name on two Resource
    /// elements, because that makes Dictionary.Add throw.
    /// </summary>
    System.Collections.Generic.Dictionary<string, string> GetValues(string rootXml) {
      try {
        var resourceElements = XElement.Parse(rootXml).Elements("Resource").Select(el => el);
        var values = new System.Collections.Generic.Dictionary<string, string>();
        foreach (var resourceElement in resourceElements) {
          foreach (var attribute in resourceElement.Attributes()) {
            values.Add(attribute.Name.LocalName, attribute.Value);
          }
        }

        return values;
      } catch { return null; }
    }

    void WritePorts(SdDoc sdDoc, IDbReader dbReader) {
      var section = new Table(new System.Collections.Generic.List<TableColumn> {
        new TableColumn("Name", false),
        new TableColumn("Port", false),
        new TableColumn("Port Type", false),
        new TableColumn("Port Owner", false),
      }) {
        HeaderStyle = HeaderStyle,
      };

      // The filter string embeds the SepConsole short name in quotes, and results are sorted by
      // PortName in descending order. The title and table are added even when no port matches.
      var netProductUsePorts =
        dbReader.All<NetProductUsePort>()
        .Filter($"ProductShortNameStr == '{ProductName.ProductShortName.SepConsole}'")
        .OrderByDescending(p => p.PortName);
      foreach (var netProductUsePort in netProductUsePorts) {
        section.AddRow(netProductUsePort.PortName,
          netProductUsePort.Port.ToString(),
          netProductUsePort.PortType,
          netProductUsePort.OwningExe);
      }

      sdDoc.Items.Add(new SectionTitle("Configured Ports"));
      sdDoc.Items.Add(section);
    }

    /// <summary>
    /// Bold header style applied to the summary, database and port tables.
    /// </summary>
    internal TextStyle HeaderStyle { get; } = new TextStyle { FontStyle = FontStyle.Bold, };
  }
}
