/*
 * Shows the archive's zip entries as a checkable tree and extracts the checked items to a chosen
 * folder. Each activation creates fresh tree items on the shared ArchivePageVm, binds the tree
 * view to them and loads the zip entries. It keeps the extract button enabled only while some item
 * is checked. Extraction looks up each checked item in the user's file database to choose between
 * a plain archive-file extract and an encrypted-record extract, then hands the list to a separate
 * window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Diag.Database.Models.DalreLin;
using Diag.Ui.Dialogs;
using Diag.Ui.Lib;
using Realms;
using Seltabex.Ui.Lib;

namespace Diag.Ui.Pages.Archive.TreeTab
{
    public class TreeTabVm : ViewModel
    {
        [Reactive] public IObservableCollection<ArchiveTreeItem> ViewTreeItems { get; private set; }
        public ArchivePageVm ArchivePageVm { get; set; }

        [Reactive] public ArchiveTreeItem SelectedViewTreeItem { get; set; }
        
        [Reactive] public bool IsExtractButtonEnabled { get; set; }
        [Reactive] public ReactiveCommand<Unit, Unit> ExtractCmd { get; set; }
        
        protected override void OnActivated(CompositeDisposable disposables)
        {
            // Replaced on every activation, so earlier check states are discarded; ArchivePageVm
            // must be set before this runs.
            ArchivePageVm.ArchiveTreeItems = new ArchiveTreeItems();

            ViewTreeItems = new ObservableCollectionExtended<ArchiveTreeItem>();
            ArchivePageVm.ArchiveTreeItems.AsTree.Connect()
                .Bind(ViewTreeItems)
                .Subscribe()
                .DisposeWith(disposables);

            // Entries are loaded first because LoadTreeItems consumes ZipArchiveEntries.
            ArchivePageVm.LoadZipArchiveEntries();
            ArchivePageVm.ArchiveTreeItems.LoadTreeItems(ArchivePageVm.ZipArchiveEntries);
            
            ArchivePageVm.ArchiveTreeItems.AsList.Connect()
                .WhenPropertyChanged(p => p.IsChecked)
                .Subscribe(p => IsExtractButtonEnabled = ArchivePageVm.ArchiveTreeItems.AsList.Items.Any(item => item.IsChecked))
                .DisposeWith(disposables);

            ExtractCmd = ReactiveCommand.Create<Unit>(p =>
            {
                var folder = SdFolderBrowserDialog.ShowDialog("Extract files to folder");
                if(folder.IsNullOrEmpty()) return;
                ExtractFilesTo(folder);

            }).DisposeWith(disposables);
           
        }

        private void ExtractFilesTo(string folder)
        {
            // Look up encrypted status for each checked file
            var archiveExtracts = new List<ArchiveExtract>();
            using(var db = ArchivePageVm.UserData.DbFile.GetDbReader())
            {
                foreach(var item in ArchivePageVm.ArchiveTreeItems.AsList.Items.Where(p => p.IsChecked))
                {
                    SdArchive found = null;
                    try
                    {
                        // Takes the first record whose ArchivePath equals the item name; an
                        // exception is logged and the item is treated as not found.
                        found = db.All<SdArchive>()
                            .Filter("ArchivePath == $0", item.ArchiveName)
                            .FirstOrDefault();
                    }
                    catch(Exception ex)
                    {
                        LogFile.Current.Write(ex, $"TreeTabVm.ExtractFilesTo: lookup failed for '{item.ArchiveName}'");
                    }

                    // Missing or unencrypted records fall back to an extract by name; only a found
                    // encrypted record is passed on itself.
                    if(found == null || !found.IsEncrypted)
                    {
                        archiveExtracts.Add(new ArchiveExtract(item.ArchiveName, ArchiveExtract.ExtractType.SdArchiveFile)
                        {
                            IsFullArchiveDir = true
                        });
                    }
                    else
                    {
                        archiveExtracts.Add(new ArchiveExtract(found.Clone())
                        {
                            IsFullArchiveDir = true,
                            IsEncrypted = true
                        });
                    }
                }
            }

            ((Window)new ShowArchiveExtract
            {
                // Opened with Show, so the window is not modal and this method returns at once.
                ViewModel =
                {
                    ArchiveExtracts = archiveExtracts,
                    Dest = folder,
                    UserData = ArchivePageVm.UserData
                }
            }).Show();
        }
    }
}
