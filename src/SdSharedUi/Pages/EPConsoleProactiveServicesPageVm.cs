/*
 * Loads one stored findings tab from the data file in the background, turns it into a flow
 * document for display, and lets the user export it as a Word document. Activation clears the
 * previous document, starts the load and recreates the save command. The load stores an InfoTabUi
 * that later supplies the document model for export. Saving asks for a company name, then a file
 * name, and only then writes the file on a worker thread.
 */
using Diag.Database;
using Diag.Database.Models;
using Diag.Database.Models.DalreLin;
using Diag.Document.WordDoc;
using Diag.Ui.Dialogs;
using Diag.Ui.Lib;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Documents;
using Seltabex.Ui.Lib;

namespace Diag.Ui.Pages;

/// <summary>
/// A page view model which singly displays the Endpoint Protection Manager Proactive Services tab
/// </summary>
public class EPConsoleProactiveServicesPageVm : PageViewModel
{
    /// <summary>
    /// Matched exactly against SdInfoTab.ArchivePath, and only the first matching record is shown.
    /// </summary>
    public const string ProactiveServicesArchivePath = "Documents/DalreLin/SepConsolePsFindings.xaml";
    private InfoTabUi _infoTabUi;
    [Reactive] public FlowDocument FlowDocument { get; set; }
    [Reactive] public bool CanSaveDocumentAs { get; set; }
    public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> SaveDocumentAsCmd { get; set; }
    public override SdFileType ForSdFileType => SdFileType.Previous;
    public EPConsoleProactiveServicesPageVm(UserData userData) : base(userData)
    {
        Id = "EPConsoleProactiveServices";
        Title = "Protection Overview: Endpoint Protection Manager";
        IsVisible = false; // Don't attempt to find this Page in the XML nav file.
    }

    protected override void OnActivated(System.Reactive.Disposables.CompositeDisposable disposables)
    {
        // Cleared first so that a document from an earlier activation is not shown, and the save
        // button stays hidden, until the new load finishes.
        FlowDocument = null;
        CanSaveDocumentAs = false;
        Task.Run(LoadProactiveServicesTab);
        SaveDocumentAsCmd = ReactiveCommand.Create(SaveDocumentAs).DisposeWith(disposables);
    }

    private void LoadProactiveServicesTab()
    {
        try
        {
            using(var reader = UserData.DbFile.GetDbReader())
            {
                var sdInfoTab = reader.All<Database.Models.DalreLin.SdInfoTab>().FirstOrDefault(p => p.ArchivePath == ProactiveServicesArchivePath);
                if(sdInfoTab == null)
                {
                    // There aren't any to process from this file
                    return;
                }
                _infoTabUi = new InfoTabUi(sdInfoTab, null);
                // FlowDocument is a WPF object tied to the thread that creates it, so it is built
                // and assigned on the main thread scheduler rather than on this worker thread.
                Scheduler.Schedule(RxApp.MainThreadScheduler, () =>
                {
                    _infoTabUi.CreateFlowDocument(UserData);
                    FlowDocument = _infoTabUi.FlowDocument;
                    CanSaveDocumentAs = _infoTabUi.SdDoc != null;
                });
            }
        }
        catch(Exception ex)
        {
            LogFile.Current.Write(ex);
        }
    }
    private void SaveDocumentAs()
    {
        try
        {
		    // There is nothing to export until a load has found a tab and produced a document
		    // model.
		    var sdDoc = _infoTabUi?.SdDoc;
            if(sdDoc == null)
            {
                return;
            }
            var companyName = AskForCompanyName();
            if(companyName == null)
            {
                return;
            }
            var filename = GetSaveFilename();
            if(filename == null)
            {
                return;
            }
            Task.Run(() =>
            {
                var toWordDoc = new ToWordDoc(sdDoc, UserData, companyName);
                toWordDoc.Create(filename);
            });
        }
        catch(Exception ex)
        {
            LogFile.Current.Write(ex);
            // Failures in the dialog steps are written to the log and reported to the user in a
            // message box.
            SdMessageBox.Show("Error creating Word document. Error Message is: " + ex.Message);
        }
    }
    /// <summary>
    /// Returns the trimmed name, or null if the dialog was not confirmed or the name is blank; for
    /// example "  abc  " gives "abc" and "   " gives null.
    /// </summary>
    private string AskForCompanyName()
    {
        var window = new ShowCompanyName();
        var dialogResult = window.ShowDialog();
        if(dialogResult != true)
        {
            return null;
        }
        var companyName = window.ViewModel.CompanyName?.Trim();
        if(!string.IsNullOrEmpty(companyName))
        {
            return companyName;
        }
        return null;
    }
    private static string GetSaveFilename()
    {
        var filename = SdSaveFileDialog.ShowDialog("Save as Word Document", "Word Document (*.docx)|*.docx", ".docx", null, null); 
        // The empty result of a cancelled dialog becomes null, so callers need only one check.
        if(string.IsNullOrEmpty(filename))
        {
            return null;
        }
        return filename;
    }
}
