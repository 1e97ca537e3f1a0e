/*
 * Builds the Carbon Black Cloud endpoint summary document. It loads the shared base document and
 * always adds a section title and an empty paragraph. When the product record for the CbcBlade
 * short name exists, it then adds a single-row Name/Value table holding the product's dotted
 * version, followed by another paragraph. SdInfoTab is set only on success. Cancellation gives a
 * canceled result, and any other exception is logged and returned as an error.
 */
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Document;
using Diag.Lib;
using Diag.Script;
using System;

namespace Diag.Reports.Sep.Blade {
  public class CbcBladeSummaryDoc : InfoDoc {
    // --------------------------------------------------------
    // IScriptElementDescription
    // --------------------------------------------------------

    public override string NameSpace => new ObjectName().Namespace;

    // --------------------------------------------------------
    // ECmdResultDescription
    // --------------------------------------------------------

    public override string InitialTitle => "Creating Carbon Black Cloud Endpoint Summary";

    // --------------------------------------------------------
    // Methods
    // --------------------------------------------------------

    protected override CmdResult OnExecute(ISdFile sdFile) {
      try {
        var documentPath = "Documents/DalreLin/CbcBladeSummary.xaml";
        SdDoc = Resource.Load<SdDoc>("SdReporting", "Diag.Reports.SummaryDocBase.xaml");
        using (var dbReader = sdFile.DbFile.GetDbReader()) {
          SdDoc.Items.Add(new SectionTitle("Carbon Black Cloud Endpoint Summary"));
          SdDoc.Items.Add(new Paragraph());

          // The product is looked up by the enum's string name. If it is absent, the document
          // keeps only its title and blank paragraph.
          var product = dbReader.Find<SdProduct>(ProductName.ProductShortName.CbcBlade.ToString());
          if (product != null) {
            // The data source is built inline with its one row set in the initializer.
            // BeforeSerialize(sdFile) then turns it into the table's data.
            var table = new Table(new DataSourceXaml {
              Columns = new System.Collections.Generic.List<Column> {
                new Column { Name = "Name", Type = typeof(string), },
                new Column { Name = "Value", Type = typeof(string), },
              },
              IsCreatedBeforeSerialize = true,
              Rows = { new Row { "Version", product.VersionDotted } }
            }.BeforeSerialize(sdFile));
            SdDoc.Items.Add(table);
            SdDoc.Items.Add(new Paragraph());
          }
        }

        SdInfoTab = new SdInfoTabCache {
          ArchivePath = documentPath,
          ProductShortNameStr = ProductName.ProductShortName.CbcBlade.ToString(),
          Title = "Carbon Black Cloud Endpoint",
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
    /// Bold text style exposed to the assembly.
    /// </summary>
    internal TextStyle HeaderStyle { get; } = new TextStyle { FontStyle = FontStyle.Bold, };
  }
}
