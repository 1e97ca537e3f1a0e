/*
 * View model for the hidden "Protection Overview: Enforce Server" page, which applies to
 * database-only files. Each activation clears the displayed document and loads the SdInfoTab at
 * ProactiveServicesArchivePath on a background task. It wraps that tab in an InfoTabUi and builds
 * the FlowDocument on the UI thread. Saving as Word first asks for a company name and a target
 * .docx path on the calling thread. It then generates the file on a background task. Each step
 * returns quietly when its input is missing or cancelled.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Documents;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Document;
using Diag.Document.WordDoc;
using Diag.Ui.Dialogs;
using Diag.Ui.Lib;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Seltabex.Ui.Lib;

namespace Diag.Ui.Pages
{
    public class DlpEnforceProactiveServicesPageVm : PageViewModel
    {
        public const string ProactiveServicesArchivePath = @"Documents/DalreLin/DlpEnforcePsFindings.xaml";

        public override SdFileType ForSdFileType => SdFileType.DbOnly;

        [Reactive]
        public FlowDocument FlowDocument { get; set; }

        [Reactive]
        public bool CanSaveDocumentAs { get; set; }

        public ReactiveCommand<Unit, Unit> SaveDocumentAsCmd { get; set; }

        private InfoTabUi _infoTabUi;

        public DlpEnforceProactiveServicesPageVm(UserData userData)
            : base(userData)
        {
            Id = "DlpEnforceProactiveServices";
            Title = "Protection Overview: Enforce Server";
            IsVisible = false;
        }

        protected override void OnActivated(CompositeDisposable disposables)
        {
            // The document is reset and saving is disabled before the reload starts, so content
            // and the save option from a previous activation do not stay visible while the new
            // load runs.
            FlowDocument = null;
            CanSaveDocumentAs = false;
            Task.Run(LoadProactiveServicesTab);

            // The command is recreated on every activation and disposed with that activation.
            SaveDocumentAsCmd = ReactiveCommand.Create(SaveDocumentAs)
                .DisposeWith(disposables);
        }

        /// <summary>
        /// Runs on a thread-pool thread. If no info tab matches the archive path, the method
        /// returns and leaves FlowDocument null and saving disabled. Any exception is only logged.
        /// </summary>
        private void LoadProactiveServicesTab()
        {
            try
            {
                using (IDbReader dbReader = UserData.DbFile.GetDbReader())
                {
                    SdInfoTab sdInfoTab = dbReader.All<SdInfoTab>()
                        .FirstOrDefault(p => p.ArchivePath == ProactiveServicesArchivePath);

                    if (sdInfoTab == null)
                    {
                        return;
                    }

                    // A null click command is passed because this page shows a single document and
                    // has no tab list to click.
                    _infoTabUi = new InfoTabUi(sdInfoTab, null);

                    // FlowDocument is a WPF object tied to the thread that creates it, so creating
                    // and assigning it is scheduled on the main thread. The database read stays on
                    // the background thread.
                    RxApp.MainThreadScheduler.Schedule(() =>
                    {
                        _infoTabUi.CreateFlowDocument(UserData);
                        FlowDocument = _infoTabUi.FlowDocument;
                        // Saving is enabled only when the archive item actually loaded into an
                        // SdDoc. When no archive file is present, the placeholder document is
                        // shown but saving stays off.
                        CanSaveDocumentAs = _infoTabUi.SdDoc != null;
                    });
                }
            }
            catch (Exception e)
            {
                LogFile.Current.Write(e);
            }
        }

        /// <summary>
        /// Order matters here. The method checks that a loaded document exists, then asks for the
        /// company name, then asks for the filename. Cancelling either dialog returns before
        /// anything is written. Only the Word generation runs on a background task.
        /// </summary>
        private void SaveDocumentAs()
        {
            try
            {
                var sdDoc = _infoTabUi?.SdDoc;
                if (sdDoc == null)
                {
                    return;
                }

                var companyName = AskForCompanyName();
                if (companyName == null)
                {
                    return;
                }

                var filename = GetSaveFilename();
                if (filename == null)
                {
                    return;
                }

                Task.Run(() =>
                {
                    var toWordDoc = new ToWordDoc(sdDoc, UserData, companyName);
                    toWordDoc.Create(filename);
                });
            }
            catch (Exception e)
            {
                LogFile.Current.Write(e);
                SdMessageBox.Show("Error creating Word document. Error Message is: " + e.Message);
            }
        }

        /// <summary>
        /// Returns null when the dialog is cancelled or the name is empty or whitespace. Otherwise
        /// it returns the trimmed name, so "  X  " becomes "X".
        /// </summary>
        private string AskForCompanyName()
        {
            var showCompanyName = new ShowCompanyName();
            var showCompanyNameDialogResult = showCompanyName.ShowDialog();
            if (!showCompanyNameDialogResult.GetValueOrDefault())
            {
                return null;
            }

            var companyName = showCompanyName.ViewModel.CompanyName?.Trim();
            if(!String.IsNullOrEmpty(companyName))
            {
                return companyName;
            }

            return null;
        }

        /// <summary>
        /// An empty or null result from the save dialog, such as after a cancel, is normalised to
        /// null for the caller's check.
        /// </summary>
        private static string GetSaveFilename()
        {
            string fileName = SdSaveFileDialog.ShowDialog("Save as Word Document", "Word Document (*.docx)|*.docx", ".docx");
            if (!String.IsNullOrEmpty(fileName))
            {
                return fileName;
            }

            return null;
        }
    }
}
