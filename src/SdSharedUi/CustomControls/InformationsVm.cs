/*
 * Holds the info tabs loaded from the database and the FlowDocument of the selected tab.
 * OnActivated creates the source list, binds it to InfoTabUiItemSource on the main thread, creates
 * the click command and starts watching a processing flag. It then starts a background task that
 * loads either every tab or the tab for one product. Selecting a tab, from a loader or from a
 * click, moves IsSelected and sets the flag under _lock. The main-thread subscriber clears the
 * flag, builds the tab's document and publishes it through FlowDocument. The command is created
 * before loading starts because each InfoTabUi is given InfoTabUiClickCmd.
 */
using DynamicData;
using DynamicData.Binding;
using System;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Documents;
using Diag.Ui.Pages;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Threading.Tasks;
using Diag.Database;
using Diag.Database.Models.DalreLin;

namespace Diag.Ui.CustomControls
{
    public class InformationsVm : ViewModel
    {
        #region Private Fields

        private UserData _userData;
        private Script.ViewInformations _viewInformations;
        private InfoTabUi _selectedInfoTabUi;
        /// <summary>
        /// Guards the check-and-reset of _isFlowDocProcessingNeeded, which is set on the loader or
        /// command thread and read on the main thread.
        /// </summary>
        private object _lock = new object();

        #endregion

        #region Public Properties

        /// <summary>
        /// SelectInfoTabUi sets this to true, and the subscriber in OnActivated resets it after
        /// building the document.
        /// </summary>
        [Reactive] private bool _isFlowDocProcessingNeeded { get; set; }

        /// <summary>
        /// Filled by the loaders; its changes reach InfoTabUiItemSource through the binding made in
        /// OnActivated.
        /// </summary>
        [Reactive] public SourceList<InfoTabUi> _infoTabItems { get; set; }

        [Reactive] public IObservableCollection<InfoTabUi> InfoTabUiItemSource { get; set; }

        [Reactive] public bool IsInfoTabsVisible { get; set; }

        [Reactive] public System.Windows.Documents.FlowDocument FlowDocument { get; set; }

        /// <summary>
        /// Null until OnActivated runs. Tabs built in the loaders receive it so a click can call
        /// SelectInfoTabUi.
        /// </summary>
        public ReactiveCommand<InfoTabUi, Unit> InfoTabUiClickCmd { get; set; }

        #endregion

        #region Constructor

        public InformationsVm(
            UserData userData,
            Script.ViewInformations viewInformations,
            bool isInfoTabsVisible)
        {
            _userData = userData;
            _viewInformations = viewInformations;
            IsInfoTabsVisible = isInfoTabsVisible;
        }

        #endregion

        #region Private Methods

        protected override void OnActivated(System.Reactive.Disposables.CompositeDisposable disposables)
        {
            // Initialize
            //
            InfoTabUiItemSource = new ObservableCollectionExtended<InfoTabUi>();
            // Recreated on each activation, so the binding below always connects to a fresh list.
            // AutoRefresh re-emits an item when its IsSelected changes, so the bound list reflects
            // the highlight.
            _infoTabItems = new SourceList<InfoTabUi>();
            this.FlowDocument = null;

            // Bind Collections
            //
            _infoTabItems
                .Connect()
                .ObserveOn(RxApp.MainThreadScheduler)
                .AutoRefresh(p => p.IsSelected)
                .Bind(InfoTabUiItemSource)
                .Subscribe()
                .DisposeWith(disposables);

            // Create Commands
            //
            InfoTabUiClickCmd = ReactiveCommand
                .Create<InfoTabUi>(p => SelectInfoTabUi(p))
                .DisposeWith(disposables);

            // Monitor changes
            //
            this.WhenAnyValue(p => p._isFlowDocProcessingNeeded)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(p => {
                    // The flag may have been set from a background thread. The lock makes the
                    // check and the reset happen together, so one selection builds the document
                    // only once.
                    lock (_lock)
                    {
                        // WhenAnyValue also fires with the initial false value and again when the
                        // flag is reset to false, and those notifications return here.
                        if (!_isFlowDocProcessingNeeded) return;
                        _isFlowDocProcessingNeeded = false;

                        // The document is built with the user data and then exposed to the view
                        // through FlowDocument.
                        _selectedInfoTabUi.CreateFlowDocument(_userData);
                        this.FlowDocument = _selectedInfoTabUi.FlowDocument;
                    }
                })
                .DisposeWith(disposables);

            // Load Records
            //
            if (_viewInformations == null ||
                _viewInformations.ProductShortName == ProductName.ProductShortName.None)
            {
                // No specific product requested, so every tab is loaded and the first one is
                // selected.
                Task.Run(LoadInfoTabs);
            }
            else
            {
                // A product was requested, so only its tab is looked up and selected.
                Task.Run(LoadInfoTab);
            }
        }

        /// <summary>
        /// Adds the "MsftOs" record whose ArchivePath ends with SystemInfo.xaml first, then every
        /// non-MsftOs record ordered by product name, and selects the first item. Any exception is
        /// written to the log file, and the list stays as far as it got.
        /// </summary>
        private void LoadInfoTabs()
        {
            try
            {
                using (var dbReader = _userData.DbFile.GetDbReader())
                {
                    // Add Msft OS Version File
                    //
                    const string systemSummaryStr = "MsftOs";
                    const string archivePathEnding = "SystemInfo.xaml";
                    // Only the first matching MsftOs record is taken. Other MsftOs records are
                    // excluded by the query below, so they never appear.
                    var sdInfoTab = dbReader.All<SdInfoTab>().FirstOrDefault(p =>
                        p.ProductShortNameStr == systemSummaryStr &&
                        p.ArchivePath.EndsWith(archivePathEnding));
                    if (sdInfoTab != null)
                    {
                        _infoTabItems.Add(new InfoTabUi(sdInfoTab, InfoTabUiClickCmd));
                    }
                    
                    // Add the other info tabs, ordered by product
                    //
                    var sdInfoTabs = dbReader.All<SdInfoTab>()
                        .Where(p => p.ProductShortNameStr != systemSummaryStr)
                        .OrderBy(p => p.ProductShortNameStr);

                    foreach (var sdInfoTab2 in sdInfoTabs)
                    {
                        _infoTabItems.Add(new InfoTabUi(sdInfoTab2, InfoTabUiClickCmd));
                    }
                }

                // The first item is the OS summary tab when it was found, otherwise the first
                // product in name order.
                if (_infoTabItems.Items.Any())
                {
                    SelectInfoTabUi(_infoTabItems.Items.ElementAt(0));
                }
            }
            catch(Exception ex)
            {
                LogFile.Current.Write(ex);
            }
        }

        /// <summary>
        /// Looks up the record keyed by the product short name's string form. If none is found,
        /// nothing is selected. The found tab is not added to _infoTabItems, so the tab list stays
        /// empty in this mode.
        /// </summary>
        private void LoadInfoTab()
        {
            using (var dbReader = _userData.DbFile.GetDbReader())
            {
                var sdInfoTab = dbReader.Find<SdInfoTab>(_viewInformations.ProductShortName.ToString());
                if (sdInfoTab == null) return;
                var infoTabUi = new InfoTabUi(sdInfoTab, InfoTabUiClickCmd);
                SelectInfoTabUi(infoTabUi);
            }
        }

        /// <summary>
        /// Called from the loader task and from the click command. It clears the previous tab's
        /// highlight, records and highlights the new one, then raises the flag so the main thread
        /// builds the document.
        /// </summary>
        private void SelectInfoTabUi(InfoTabUi infoTabUi)
        {
            // Clear Current Selection
            //
            if (_selectedInfoTabUi != null)
            {
                _selectedInfoTabUi.IsSelected = false;
            }

            // Update Selected InfoTab
            //
            _selectedInfoTabUi = infoTabUi;

            // Highlight ListBoxItem
            //
            _selectedInfoTabUi.IsSelected = true;

            // Trigger user interface thread update
            //
            lock (_lock)
            {
                // Setting this raises the change notification that the subscriber in OnActivated
                // reacts to.
                _isFlowDocProcessingNeeded = true;
            }
        }

        #endregion
    }
}
