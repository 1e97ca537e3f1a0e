/*
 * Lists the installed products as archives, shows the extract actions of the selected archive, and
 * runs a chosen extract into a user-picked folder on a progress dialog's background worker. On
 * each activation, two SourceLists are bound to the UI collections on the main thread. A change of
 * selection rebuilds the extract list, and a completion flag set by the worker brings up a message
 * box with the file count. ExtractCmdClicked stores the extract and folder in fields that
 * ExtractFiles reads later, so ArchivePageVm must be set before activation and before any extract
 * runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using DynamicData;
using DynamicData.Binding;
using Diag.Ui.Lib;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Diag.Ui.Dialogs;
using Ookii.Dialogs.Wpf;
using Seltabex.Ui.Lib;

namespace Diag.Ui.Pages.Archive.ProductTab
{
    public class ProductTabVm : ViewModel
    {
        private ProductExtract _productExtract;
        private string _productExtractFolder;
        /// <summary>
        /// Set to true by the worker when an extract ends, whether or not it threw; the activation
        /// subscription reacts on the main thread and resets it.
        /// </summary>
        [Reactive]
        private bool IsBackgroundExtractdDone { get; set; }
        private int _numFilesExtracted;

        public ArchivePageVm ArchivePageVm { get; set; }

        [Reactive]
        public int ProductArchivesSelectedIndex { get; set; }
        /// <summary>
        /// Last index that produced an extract list. Starting at -1 means the first valid
        /// selection, index 0 included, always builds it.
        /// </summary>
        private int _productArchivesSelectedIndex = -1;

        /// <summary>
        /// One dialog is reused for every extract; the constructor hooks ExtractFiles to its
        /// DoWork.
        /// </summary>
        private ProgressDialog _extractDialog = new ProgressDialog()
        {
            WindowTitle = Properties.Current.ToolName,
            Text = "Extracting Files...",
            Description = string.Empty,
            ShowTimeRemaining = false,
            ShowCancelButton = true
        };

        public IObservableCollection<ProductArchive> ProductArchives { get; } =
            new ObservableCollectionExtended<ProductArchive>();

        private SourceList<ProductArchive> _productArchives = new SourceList<ProductArchive>();

        public IObservableCollection<ProductExtract> ProductExtracts { get; } =
            new ObservableCollectionExtended<ProductExtract>();

        private SourceList<ProductExtract> _productExtracts = new SourceList<ProductExtract>();
        /// <summary>
        /// Static catalogue shared by all instances. AddInstalledProducts writes Title onto these
        /// objects, and UpdateProductExtracts sorts their extract lists in place.
        /// </summary>
        private static readonly List<ProductArchive> _installedProducts = new List<ProductArchive>
        {
            new ProductArchive(ProductName.ProductShortName.Sea)
            {
                ProductExtracts = new List<ProductExtract>
                {
                    new ProductExtract("Extract Product Files", new List<ProductExtractFolder>
                    {
                        new ProductExtractFolder("Sea.Dir.APPDATA", "ProgramData"),
                        new ProductExtractFolder("Sea.Dir.BASEDIR", "ProgramFiles"),
                    }),
                    new ProductExtract("Extract EapTraceSession Files",
                        new List<ProductExtractFolder>
                            {new ProductExtractFolder("Sea.Dir.APPDATA_LOGS", "EapTraceSession")}),
                }
            },
        };

        public ProductTabVm()
        {
            _extractDialog.DoWork += ExtractFiles;
        }
        public void ExtractCmdClicked(ProductExtract productExtract)
        {
            if (productExtract == null)
                return;

            // A null or empty folder, as when the browser is cancelled, returns before any stored
            // state changes.
            string folder = SdFolderBrowserDialog.ShowDialog("Extract files to folder");
            if (folder.IsNullOrEmpty())
                return;

            // The DoWork handler receives no extract or folder, so ExtractFiles reads both from
            // these fields.
            _productExtract = productExtract;
            _productExtractFolder = folder;
            _extractDialog.ShowDialog(Application.Current.MainWindow);
        }
        protected override void OnActivated(CompositeDisposable disposables)
        {
            // Cleared before binding so each activation starts from an empty UI collection.
            ProductArchives.Clear();
            _productArchives.Connect()
                      .ObserveOn(RxApp.MainThreadScheduler)
                      .AutoRefresh()
                      .Bind(ProductArchives)
                      .Subscribe()
                      .DisposeWith(disposables);

            ProductExtracts.Clear();
            _productExtracts.Connect()
                      .ObserveOn(RxApp.MainThreadScheduler)
                      .AutoRefresh()
                      .Bind(ProductExtracts)
                      .Subscribe()
                      .DisposeWith(disposables);

            // Unchanged or out-of-range indices leave the extract list as it was. For example,
            // with one archive, a deselection to -1 or an index of 1 returns early.
            this.WhenPropertyChanged(m => m.ProductArchivesSelectedIndex)
                .ObserveOn(RxApp.MainThreadScheduler)
                .WhereNotNull()
                .Subscribe(p =>
                {
                    if (ProductArchivesSelectedIndex == _productArchivesSelectedIndex)
                        return;
                    if (ProductArchivesSelectedIndex < 0 || ProductArchivesSelectedIndex >= ProductArchives.Count)
                        return;

                    _productArchivesSelectedIndex = ProductArchivesSelectedIndex;
                    UpdateProductExtracts();
                })
                .DisposeWith(disposables);

            // Only the change to true matters; the reset to false fires this again and returns at
            // the guard.
            this.WhenPropertyChanged(m => m.IsBackgroundExtractdDone)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(p =>
                {
                    if (!IsBackgroundExtractdDone)
                        return;
                    IsBackgroundExtractdDone = false;
                    SdMessageBox.Show($"{_numFilesExtracted} files have been extracted");
                })
                .DisposeWith(disposables);
            
            // Runs on every activation, so a repeated activation rebuilds _productArchives from
            // the installed products.
            AddProductArchives();
        }
        private void UpdateProductExtracts()
        {
            // Sorts the archive's own list in place with ordinal comparison, so the order also
            // stays on the shared static object.
            ProductArchives[ProductArchivesSelectedIndex].ProductExtracts.Sort((x,y)=>string.Compare(x.Title, y.Title, StringComparison.Ordinal));
            // Replacing the source contents updates the bound ProductExtracts through the pipeline
            // set up in OnActivated.
            _productExtracts.Clear();
            _productExtracts.AddRange(ProductArchives[ProductArchivesSelectedIndex].ProductExtracts);
        }
        private void ExtractFiles(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Reset so that an extract which throws reports 0 files instead of the previous
                // count.
                _numFilesExtracted = 0;
                IsBackgroundExtractdDone = false;
                UserData userData = ArchivePageVm.UserData;
                _numFilesExtracted = _productExtract.ExtractFiles(ArchivePageVm.UserData, _productExtractFolder);
            }
            catch (Exception ex)
            {
                // Failures are only logged; the flag below is still set, so the message box
                // appears with the count reached.
                LogFile.Current.Write(ex);
            }

            IsBackgroundExtractdDone = true;
        }

        private void AddProductArchives()
        {
            AddInstalledProducts();
        }
        private void AddInstalledProducts()
        {
            List<ProductArchive> productArchives = new List<ProductArchive>();
            foreach (ProductArchive productArchive in _installedProducts)
            {
                // Products that are not installed for the current user data are skipped; this
                // needs ArchivePageVm to be set already.
                if(!ArchivePageVm.UserData.DbProducts.IsInstalled(productArchive.ProductShortName))
                    continue;

                productArchive.Title = ArchivePageVm.UserData.ProductName.GetProductTitle(productArchive.ProductShortName);
                productArchives.Add(productArchive);
            }
            // Ordinal order puts uppercase before lowercase, e.g. "Zeta" sorts ahead of "alpha".
            productArchives.Sort((x, y) => string.Compare(x.Title, y.Title, StringComparison.Ordinal));
            _productArchives.Clear();
            _productArchives.AddRange(productArchives);
        }
    }
}
