/*
 * Builds two sections of an agent summary document: first a Name/Value management table, then a
 * Name/Version/Received policy table. Values come from the agent config and the database reader.
 * Write is the entry point. Both tables are prepared with BeforeSerialize against the given file,
 * wrapped in a Table and appended to the SdDoc that the owning summary also fills.
 */
using Diag.Database;
using Diag.Database.Models.Sep;
using Diag.Database.Models.DalreLin;
using Diag.Document;
using System.Collections.Generic;
using System.Linq;

namespace Diag.Reports.Sep.Agent.Doc {
  /// <summary>
  /// Writes the cloud management and cloud policy sections for a cloud-managed agent, reusing the
  /// owning summary's header style.
  /// </summary>
  internal class SummaryDocCloud {
    // --------------------------------------------------------
    // Details
    // --------------------------------------------------------

    public SummaryDocCloud(SummaryDoc summaryDoc, IDbReader dbReader, ISdFile sdFile,
      SdDoc sdDoc, SepAgentConfig config) {
      _summaryDoc = summaryDoc;
      _dbReader = dbReader;
      _sdFile = sdFile;
      _sdDoc = sdDoc;
      _config = config;
      // Derived from the client type flags when constructed.
      _isClient32OnOs64 = _config.ClientType.HasFlag(SepAgentConfig.Enums.ClientType.Client32OnOs64);
    }
    SummaryDoc _summaryDoc;
    IDbReader _dbReader;
    ISdFile _sdFile;
    SdDoc _sdDoc;
    SepAgentConfig _config;
    bool _isClient32OnOs64;

    // --------------------------------------------------------
    // Methods
    // --------------------------------------------------------

    public void Write() {
      // Management is written before policies, which fixes their order in the document.
      AddManagement();
      AddPolicies();
    }

    void AddManagement() {
      _sdDoc.Items.Add(new SectionTitle("Cloud Management"));

      // The rows are given inline, so BeforeSerialize runs on the complete data source before it
      // is wrapped in the table.
      var t = new Table(new DataSourceXaml {
        Columns = new List<Column> {
          new Column { Name = "Name", Type = typeof(string), },
          new Column { Name = "Value", Type = typeof(string), },
        },
        IsCreatedBeforeSerialize = true,
        Rows = {
          new Row { "Server", _config.Server },
          new Row { "Group", _config.Group },
          new Row { "Location Awareness", SdVar.Get(_dbReader, "SepAgent.EnableAutoLocationSwitchingStr") },
          new Row { "Location", _config.Location },
        }
      }.BeforeSerialize(_sdFile)) {
        // The header style is taken from the owning summary so that this table's header formatting
        // matches the rest of that document.
        HeaderStyle = _summaryDoc.HeaderStyle,
      };

      _sdDoc.Items.Add(t);
    }

    void AddPolicies() {
      // The policies title and table are added even when there are no policies.
      _sdDoc.Items.Add(new SectionTitle("Cloud Policies"));

      var table = new DataSourceXaml {
        Columns = new List<Column> {
          new Column { Name = "Name", Type = typeof(string), },
          new Column { Name = "Version", Type = typeof(string), },
          new Column { Name = "Received", Type = typeof(System.DateTimeOffset), },
        },
        IsCreatedBeforeSerialize = true
      };

      // The policies are sorted by Name, so the row order does not depend on the order in which
      // the database returns them.
      var cloudPolicies = _dbReader.All<SepAgentCloudPolicy>().OrderBy(p => p.Name);
      foreach (var cloudPolicy in cloudPolicies) {
        table.Rows.Add(new Row { cloudPolicy.Name, cloudPolicy.Version, cloudPolicy.Received });
      }

      // BeforeSerialize is called only after the loop, so the prepared data includes every policy
      // row; calling it earlier would leave the later rows out of the prepared data.
      var t = new Table(table.BeforeSerialize(_sdFile)) {
        HeaderStyle = _summaryDoc.HeaderStyle,
      };

      _sdDoc.Items.Add(t);
    }
  }
}
