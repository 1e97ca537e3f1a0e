using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Diag.Archive;
using Diag.CmdLineCommands;
using Diag.Collect.Products.Shared.DalreLin;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Database.Models.Syvenor;
using Diag.Database.Models.Win;
using Diag.Document;
using Diag.Document.WordDoc;
using Diag.Facts.Syvenor;
using Diag.Lib;
using Diag.Reports.Dlp.Enforce;
using Diag.Script;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Validation;
using Xunit;

// A scan sets process-wide state (Properties.Current: BaseDir, DatabaseSystem, UserData), as the program
// does once per run; the tests that scan run one at a time so that they do not set it under each other.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Diag.Tests
{
    public class ReportsTests
    {
        internal static void InTempDir(Action<string> test)
        {
            var dir = Path.Combine(Path.GetTempPath(), "DiagTests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try { test(dir); }
            finally
            {
                try { Directory.Delete(dir, true); } catch (IOException) { }
            }
        }

        // A scan's archive as CollectData2 has it when the reports run: database and archive open for write.
        internal static UserData CreateScan(string dir)
        {
            Properties.Current.DatabaseSystem = new DatabaseTests.LinuxSystem();
            Properties.Current.BaseDir = dir;
            Properties.Current.ExecutionDir = dir;
            Properties.Current.CmdLine = new CmdLine(Array.Empty<string>());
            Telemetry.Properties.Current.MachineId = "test";
            var userData = new UserData(Path.Combine(dir, "scan." + DbConfig.Extension), new TempFolder(Path.Combine(dir, "Temp")), dir, CmdLineSdReboot.StateType.NotUsed);
            userData.PrivateTemp!.Create();
            Properties.Current.UserData = userData;
            userData.CreateForWrite().EnableQueues(Sdz3File.ModeType.Write);
            // As Startup.CreateArchive does, so that the viewer finds the database in the saved archive.
            userData.Sdz3File!.Write(new ArchiveText(VersionFile.Filename, Json.ToJsonString(new VersionFile { Version = "1.0", RealmFile = "scan." + DbConfig.Extension })));
            return userData;
        }

        // The reports phase of CollectData2: the writers run single threaded, then the queued documents go to the archive.
        static void RunReports(UserData userData, params DbWriteCmd[] writers)
        {
            userData.FlushQueues(null);
            var run = new RunDbWrites2();
            run.Init(new Config(run.Id, new Total(), userData, null, CancellationToken.None, "en", new ConfigConcurrent(1, 1, 1)));
            userData.EnableQueues(Sdz3File.ModeType.Read);
            run.Enqueue(writers);
            run.Run(isSingleThread: true);
            userData.EnableQueues(Sdz3File.ModeType.Write);
            CreateInfoDocs.FlushQueue(userData);
            userData.FlushQueues(null);
        }

        internal static UserData Save(UserData userData, string dir)
        {
            Directory.CreateDirectory(Path.Combine(dir, "out"));
            userData.Save(Path.Combine(dir, "out"));
            var viewer = new UserData(Directory.GetFiles(Path.Combine(dir, "out")).Single(), new TempFolder(Path.Combine(dir, "Temp2")), dir, CmdLineSdReboot.StateType.NotUsed);
            viewer.PrivateTemp!.Create();
            viewer.OpenArchiveForRead(SdFileType.Realm).InitDbFileForRead();
            return viewer;
        }

        // DalreLin's reports script (the one a non-Windows build ships) runs its document, its facts and its views.
        [Fact]
        public void ReportsScriptPutsItsDocumentFactsAndViewsInTheArchive()
        {
            InTempDir(dir =>
            {
                var userData = CreateScan(dir);
                var product = new DalreLinProd(new SdProduct());
                RunReports(userData, product.InstalledReports.GetDbWrites(userData).ToArray());

                using (var reader = userData.DbConfig!.GetDbReader())
                {
                    Assert.Equal("DalreLin.Services", reader.All<SdFact>().Single().Id);
                    Assert.Equal(new[] { @"DalreLin\Facts", @"DalreLin\Information" }, reader.All<SdView>().Select(p => p.Path).OrderBy(p => p).ToArray());
                    Assert.Equal("Documents/DalreLin/SystemInfo.xaml", reader.Find<SdInfoTab>("MsftOs")!.ArchivePath);
                }
                var viewer = Save(userData, dir);
                var doc = SdDoc.LoadFromArchive(viewer.ArchiveReader, "Documents/DalreLin/SystemInfo.xaml", viewer.Version);

                Assert.Equal("System Summary", doc.Find<SectionTitle>(Display.All).Single().Title);
                var row = doc.Find<Table>(Display.All).Single().TableRows.Select(r => r.Items.OfType<Text>().Select(t => t.RawText).ToArray())
                    .Single(r => r[0] == "Collected by");
                Assert.StartsWith("Alvovio Diagnostic Tool v", row[1]);
            });
        }

        // DlpEnforce's documents as its script lists them; the viewer reads the findings document from the
        // archive and exports it to Word.
        [Fact]
        public void FindingsDocumentReadFromTheArchiveExportsToAValidWordDocument()
        {
            InTempDir(dir =>
            {
                var userData = CreateScan(dir);
                var createInfoDocs = new CreateInfoDocs { ProductShortName = ProductName.ProductShortName.DlpEnforce };
                createInfoDocs.InfoDocs.Add(new DlpEnforceSummaryDoc());
                createInfoDocs.InfoDocs.Add(new DlpEnforcePsFindingsDoc());
                RunReports(userData, createInfoDocs);
                var viewer = Save(userData, dir);

                var summary = SdDoc.LoadFromArchive(viewer.ArchiveReader, "Documents/DalreLin/DlpEnforceSummary.xaml", viewer.Version);
                Assert.Contains(summary.Find<Paragraph>(Display.All), p => p.Items.OfType<Text>().Any(t => t.RawText.StartsWith("In order to stay current with DLP")));

                var findings = SdDoc.LoadFromArchive(viewer.ArchiveReader, DlpEnforcePsFindingsDoc.ArchivePathConst, viewer.Version);
                var wordFile = Path.Combine(dir, "findings.docx");
                new ToWordDoc(findings, viewer, "Company").Create(wordFile);

                using var word = WordprocessingDocument.Open(wordFile, false);
                Assert.Empty(new OpenXmlValidator().Validate(word));
                Assert.Contains("Data Loss Prevention Enforce Server Proactive Services", word.MainDocumentPart!.Document.Body!.InnerText);
            });
        }

        // DlpEnforce's Oracle listener finding and fact on a scan whose listener service is collected stopped:
        // both report the listener not running.
        [Fact]
        public void OracleListenerFindingAndFactReportAStoppedListenerNotRunning()
        {
            InTempDir(dir =>
            {
                var userData = CreateScan(dir);
                userData.DbConfig!.Enqueue(new WinServiceCache { ServiceName = "OracleOraDB19Home1TNSListener", Status = ServiceStatus.Stopped.ToString() });
                userData.FlushQueues(null);

                var finding = new Diag.Reports.Dlp.Enforce.Findings.OracleListener();
                finding.Execute(userData);

                Assert.Equal(Document.Status.ErrorHigh, finding.Status);
                var fact = new Diag.Facts.Dlp.Enforce.OracleListener().Execute(userData).SdFactCache!;
                Assert.Equal("The Oracle listener is not running", fact.Fact);
            });
        }

        // A document's table column keeps its data type through the archive's JSON, generic types too.
        [Fact]
        public void TableColumnWithAGenericDataTypeReadsBackItsType()
        {
            var json = Json.ToJsonString(new TableColumn("Names") { DataType = typeof(List<string>) });

            var back = json.FromJsonString<TableColumn>(Json.SystemTextJsonVersion);

            Assert.Equal(typeof(List<string>), back.DataType);
        }

        // A definition may use up to MaxDefsAllowed directories: two directories where three are allowed
        // pass the directory-count check and the fact is Ok.
        [Fact]
        public void DefinitionsInFewerDirectoriesThanAllowedAreNotAnError()
        {
            InTempDir(dir =>
            {
                var userData = CreateScan(dir);
                foreach (var (id, dirName, defType) in new[] { ("A", "20240102.003", "CurDefs"), ("B", "20240101.002", "LastDefs") })
                    userData.DbConfig!.Enqueue(new SyvenorDefStatusCache
                    {
                        SyvenorDefId = id, DefName = "VirusDefs", DirName = dirName, DefType = defType, ProductShortNameStr = "SepAgent",
                        IsGrdHashesCorrect = true, IsRequiredFilesPresent = true, MaxDefsAllowed = 3
                    });
                userData.FlushQueues(null);

                var fact = new Defs { ProductShortName = ProductName.ProductShortName.SepAgent }.Execute(userData).SdFactCache!;

                Assert.Equal(SdFact.Enums.Status.Ok, fact.Status);
                Assert.Contains(Assert.Single(fact.SdFactChecks).SdFactChecks, c => c.Fact == "The products are using 2 directories with a maximum of 3 directories allowed.");
            });
        }
    }
}
