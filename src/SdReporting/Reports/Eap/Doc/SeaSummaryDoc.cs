/*
 * Builds the agent summary document by loading a base document resource and adding a heading, a
 * blank paragraph and up to two version tables. OnExecute keeps one database reader open while
 * WriteSection runs for the engine group and then the content group. WriteSection selects
 * SdVersion records by GroupId, sorts them by name and appends a title and a bold-header table
 * only if at least one record matched. Tab metadata is set only after both sections are written.
 * Cancellation returns a canceled result, and any other exception is logged and returned as an
 * error.
 */
using Diag.Database;
using Diag.Database.Models.Network;
using Diag.Database.Models.DalreLin;
using Diag.Document;
using Diag.Lib;
using Diag.Reports;
using Diag.Script;
using MongoDB.Bson.Serialization.Serializers;
using Realms;
using System;
using System.Diagnostics.Contracts;
using System.Linq;

namespace Diag.Reports.Eap.Doc;

// Creates a document that includes basic information about the SEA
public class SeaSummaryDoc : InfoDoc
{
    public override string NameSpace => new ObjectName().Namespace;
    public override string InitialTitle => "Creating Alvovio Enterprise Agent Summary";

    // Executes the script and check for success.
    protected override CmdResult OnExecute(ISdFile sdFile)
    {
        try
        {
            var docPath = "Documents/DalreLin/SeaSummary.xaml";

            // SdDoc is assigned before the reader opens because both WriteSection calls append to
            // this loaded document.
            SdDoc = Lib.Resource.Load<SdDoc>("SdReporting", "Diag.Reports.SummaryDocBase.xaml");

            using (var dbReader = sdFile.DbFile.GetDbReader())
            {
                SdDoc.Items.Add(new SectionTitle("Alvovio Enterprise Agent Summary"));

                SdDoc.Items.Add(new Paragraph());

                WriteSection(SdDoc, dbReader, sdFile, "Engines", "Sea.Engine");

                WriteSection(SdDoc, dbReader, sdFile, "Content", "Sea.Content");
            }

            // If an exception is thrown earlier, execution never gets here and SdInfoTab is left
            // unchanged.
            SdInfoTab = new SdInfoTabCache
            {
                ArchivePath = docPath,
                ProductShortNameStr = ProductName.ProductShortName.Sea.ToString(),
                Title = "Enterprise Agent",
            };

            return CmdResult.Ok();
        }
        catch (OperationCanceledException)
        {
            return CmdResult.Canceled();
        }
        catch (Exception e)
        {
            LogFile.Current.Write(e);
            return CmdResult.ErrorExceptionNotReported(e.Message, false);
        }
    }

    private void WriteSection(SdDoc sdDoc, IDbReader dbReader, ISdFile sdFile, string title, string groupId)
    {
        // The $0 placeholder is bound to groupId, so "Sea.Engine" keeps only records whose GroupId
        // equals that string.
        var collection = dbReader.All<SdVersion>().Filter("GroupId == $0", groupId);

        var orderedCollection = collection.AsRealmCollection().OrderBy(p => p.Name);

        var dataSource = new DataSourceXaml()
            {
                Columns = new()
                {
                    new Column(){Name = "Name", Type=typeof(string)},
                    new Column(){Name = "Version", Type=typeof(string)}, 
                },
                IsCreatedBeforeSerialize=true,
            };

        foreach (var coll in orderedCollection)
        {
            dataSource.Rows.Add(new Row(){coll.Name, coll.Version});
        }

        // A group with no matching records adds neither a section title nor an empty table.
        if (dataSource.Rows.Count == 0)
        {
            return;
        }

        sdDoc.Items.Add(new SectionTitle(title));

        // The table is built from what BeforeSerialize(sdFile) returns, which matches
        // IsCreatedBeforeSerialize being set on the data source.
        var table = new Table(dataSource.BeforeSerialize(sdFile))
        {
            HeaderStyle = HeaderStyle,
        };

        sdDoc.Items.Add(table);
    }

    /// <summary>
    /// This single bold style instance is shared by every table this document creates.
    /// </summary>
    internal TextStyle HeaderStyle { get; } = new()
    {
        FontStyle = FontStyle.Bold
    };
}
