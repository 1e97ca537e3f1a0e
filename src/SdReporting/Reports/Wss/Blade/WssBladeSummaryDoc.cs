/*
 * Builds the Cloud SWG summary document from a shared template. The document holds a version
 * table, optional Engines and Content tables drawn from version records, a service status table
 * and the proxy settings section. Every writer shares the one database reader opened in OnExecute,
 * and they run in the order the sections should appear. The info tab is recorded only after all
 * sections are written without an exception.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Document;
using Diag.Script;
using Realms;
using System.Linq;
using Diag.Lib;
using Diag.Wss;

namespace Diag.Reports.Wss.Blade
{
	public class WssBladeSummaryDoc : InfoDoc
	{
		public override string NameSpace
		{
			get
			{
				return new ObjectName().Namespace;
			}
		}

		public override string InitialTitle
		{
			get
			{
				return "Creating Cloud SWG Summary";
			}
		}

		/// <summary>
		/// Bold style applied to the header row of the Engines and Content tables.
		/// </summary>
		internal TextStyle HeaderStyle { get; } = new TextStyle
		{
			FontStyle = FontStyle.Bold
		};

		protected override CmdResult OnExecute(ISdFile sdFile)
		{
			try
			{
				string documentPath = "Documents/DalreLin/WssBladeSummary.xaml";
				this.SdDoc = Resource.Load<SdDoc>("SdReporting", "Diag.Reports.SummaryDocBase.xaml");
				using (IDbReader dbReader = sdFile.DbFile.GetDbReader())
				{
					this.SdDoc.Items.Add(new SectionTitle("Alvovio Cloud SWG Summary"));
					this.SdDoc.Items.Add(new Paragraph());
					this.WriteSummary(this.SdDoc, dbReader);
					// Both sections read SdVersion records by group id; a group with no records
					// adds nothing, not even its heading.
					this.WriteSection(this.SdDoc, dbReader, sdFile, "Engines", "WssBlade.Engine");
					this.WriteSection(this.SdDoc, dbReader, sdFile, "Content", "WssBlade.Content");
					this.WriteServiceStatus(this.SdDoc, dbReader, sdFile);
					WssProxySettings.WriteProxy(this.SdDoc, dbReader, sdFile);
				}
				this.SdInfoTab = new SdInfoTabCache
				{
					ArchivePath = documentPath,
					ProductShortNameStr = ProductName.ProductShortName.WssBlade.ToString(),
					Title = "Cloud SWG"
				};
				return CmdResult.Ok(null);
			}
			catch (OperationCanceledException)
			{
				return CmdResult.Canceled(null);
			}
			catch (Exception ex)
			{
				LogFile.Current.Write(ex, null, false);
				return CmdResult.ErrorExceptionNotReported(ex.Message, false);
			}
		}

		private void WriteSummary(SdDoc sdDoc, IDbReader dbReader)
		{
			Table table = new Table(new List<TableColumn>
			{
				new TableColumn("Col1", true),
				new TableColumn("Col2", true)
				{
					Width = "300"
				}
			});
			SdProduct product = dbReader.Find<SdProduct>(ProductName.ProductShortName.WssBlade.ToString());
			StringBuilder versionStr = new StringBuilder();
			// The version is built only when the product exists and has a dotted version;
			// otherwise the Version cell is an empty string.
			if (product != null && !product.VersionDotted.IsNullOrEmpty())
			{
				// new Version throws on a malformed string, and that exception ends the document
				// through the catch in OnExecute.
				Version version = new Version(product.VersionDotted);
				versionStr.Append(version.ToMinetiaStandard());
				versionStr.Append(string.Format(" build {0}", version.Revision));
			}
			table.AddRow("Version", versionStr.ToString());
			sdDoc.Items.Add(table);
		}

		private void WriteSection(SdDoc sdDoc, IDbReader dbReader, ISdFile sdFile, string title, string groupId)
		{
			// Records are filtered by GroupId in the database and then ordered by Name, so table
			// rows are alphabetical.
			var versions = from p in dbReader.All<SdVersion>().Filter("GroupId == $0", groupId).AsRealmCollection<SdVersion>()
			orderby p.Name
			select p;
			DataSourceXaml dataSource = new DataSourceXaml
			{
				Columns = new List<Column>
				{
					new Column
					{
						Name = "Name",
						Type = typeof(string)
					},
					new Column
					{
						Name = "Version",
						Type = typeof(string)
					}
				},
				IsCreatedBeforeSerialize = true
			};
			foreach (SdVersion version in versions)
			{
				dataSource.Rows.Add(new Row { version.Name, version.Version });
			}
			// The check comes after the loop so that an empty group returns before its
			// SectionTitle is added.
			if (dataSource.Rows.Count == 0)
			{
				return;
			}
			sdDoc.Items.Add(new SectionTitle(title));
			// BeforeSerialize turns the in-memory rows into the data the Table is built from;
			// IsCreatedBeforeSerialize is set on the source above.
			Table table = new Table(dataSource.BeforeSerialize(sdFile))
			{
				HeaderStyle = this.HeaderStyle
			};
			sdDoc.Items.Add(table);
		}

		private void WriteServiceStatus(SdDoc sdDoc, IDbReader dbReader, ISdFile sdFile)
		{
			Table table = new Table(new List<TableColumn>
			{
				new TableColumn("Col1", true),
				new TableColumn("Col2", true)
				{
					Width = "300"
				}
			});
			sdDoc.Items.Add(new SectionTitle("Service Status"));
			// The status rows are filled by the Cloud summary document's AddWssStatus from the
			// archive, so this method relies on that shared helper.
			Cloud.Doc.SummaryDoc.AddWssStatus(sdFile, table);
			sdDoc.Items.Add(table);
		}
	}
}
