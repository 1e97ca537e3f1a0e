/*
 * Builds the endpoint protection blade summary document from version records. After loading the
 * shared base document and adding a title and a blank paragraph, OnExecute calls WriteSection
 * twice, once for the engine group and once for the content group. Each call lists the SdVersion
 * rows whose GroupId matches, and a group with no matching rows adds nothing. SdInfoTab is set
 * only on success. Cancellation and other exceptions become canceled and logged error results.
 */
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Document;
using Diag.Lib;
using Diag.Script;
using Realms;
using System;
using System.Linq;

namespace Diag.Reports.Sep.Blade {
  public class SepBladeSummaryDoc : InfoDoc {
    // --------------------------------------------------------
    // IScriptElementDescription
    // --------------------------------------------------------

    public override string NameSpace => new ObjectName().Namespace;

    // --------------------------------------------------------
    // ECmdResultDescription
    // --------------------------------------------------------

    public override string InitialTitle => "Creating Alvovio Endpoint Protection Summary";

    // --------------------------------------------------------
    // Methods
    // --------------------------------------------------------

    protected override CmdResult OnExecute(ISdFile sdFile) {
      try {
        var documentPath = "Documents/DalreLin/SepBladeSummary.xaml";
        SdDoc = Resource.Load<SdDoc>("SdReporting", "Diag.Reports.SummaryDocBase.xaml");
        using (var dbReader = sdFile.DbFile.GetDbReader()) {
          SdDoc.Items.Add(new SectionTitle("Alvovio Endpoint Protection Summary"));
          SdDoc.Items.Add(new Paragraph());

          // Engines come before Content because each call appends to the end of SdDoc.Items.
          WriteSection(SdDoc, dbReader, sdFile, "Engines", "SepBlade.Engine");
          WriteSection(SdDoc, dbReader, sdFile, "Content", "SepBlade.Content");
        }

        SdInfoTab = new SdInfoTabCache {
          ArchivePath = documentPath,
          ProductShortNameStr = ProductName.ProductShortName.SepBlade.ToString(),
          Title = "Endpoint Protection",
        };

        return CmdResult.Ok();
      } catch (OperationCanceledException) {
        return CmdResult.Canceled();
      } catch (Exception e) {
        LogFile.Current.Write(e);
        return CmdResult.ErrorExceptionNotReported(e.Message);
      }
    }

    /// <summary>
    /// Queries SdVersion with a Realm filter whose $0 is bound to groupId, so the id is passed as
    /// an argument rather than written into the query text. The matching rows are then ordered by
    /// Name.
    /// </summary>
    void WriteSection(SdDoc sdDoc, IDbReader dbReader, ISdFile sdFile, string title, string groupId) {
      var sdVersions = dbReader.All<SdVersion>().Filter("GroupId == $0", groupId).AsRealmCollection().OrderBy(p => p.Name);

      var table = new DataSourceXaml {
        Columns =  new System.Collections.Generic.List<Column> {
          new Column { Name = "Name", Type = typeof(string), },
          new Column { Name = "Version", Type = typeof(string), },
        },
        IsCreatedBeforeSerialize = true,
      };
      foreach (var sdVersion in sdVersions) table.Rows.Add(new Row { sdVersion.Name, sdVersion.Version });

      // Rows are built first and checked here, so a title appears only for a group with at least
      // one version.
      if (table.Rows.Count == 0) return;
      sdDoc.Items.Add(new SectionTitle(title));
      var t = new Table(table.BeforeSerialize(sdFile)) {
        HeaderStyle = HeaderStyle,
      };
      sdDoc.Items.Add(t);
    }

    internal TextStyle HeaderStyle { get; } = new TextStyle { FontStyle = FontStyle.Bold, };
  }
}
