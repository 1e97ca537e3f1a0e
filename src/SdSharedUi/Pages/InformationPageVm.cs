/*
 * View model for the database-only Information page. It lists one tab per SdInfoTab row and shows
 * the selected tab's document. Each activation creates a fresh SourceList bound to an observable
 * collection on the main thread, and a click command for selecting tabs. It then loads tabs on a
 * background task. Selecting a tab only raises a flag under a lock. A main-thread subscription to
 * that flag builds the document, so the WPF document is always created on the UI thread.
 */
using Diag.Document;
using Diag.Ui.Services.Menu;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Documents;

namespace Diag.Ui.Pages
{
    public class InformationPageVm : PageViewModel
    {
        private InfoTabUi _selectedInfoTabUi;

        /// <summary>
        /// Guards the flag shared by the background loader, which sets it, and the main-thread
        /// subscriber, which tests and clears it.
        /// </summary>
        private object _lock = new object();

        public override SdFileType ForSdFileType => SdFileType.DbOnly;

        [Reactive] private bool _isFlowDocProcessingNeeded { get; set; }

        [Reactive] public SourceList<InfoTabUi> _infoTabItems { get; set; }

        [Reactive] public IObservableCollection<InfoTabUi> InfoTabUiItemSource { get; set; }

        [Reactive] public FlowDocument FlowDocument { get; set; }

        public ReactiveCommand<InfoTabUi, Unit> InfoTabUiClickCmd { get; set; }

        public InformationPageVm(UserData userData)
            : base(userData)
        {
            Id = "InfoPage";
            Title = "Information";
        }

        protected override void OnActivated(CompositeDisposable disposables)
        {
            InfoTabUiItemSource = new ObservableCollectionExtended<InfoTabUi>();
            _infoTabItems = new SourceList<InfoTabUi>();
            FlowDocument = null;

            // The list is filled from a background thread, so changes are observed on the main
            // scheduler before being bound to the UI collection. AutoRefresh republishes items
            // whose properties change, such as IsSelected.
            _infoTabItems.Connect()
                .ObserveOn(RxApp.MainThreadScheduler)
                .AutoRefresh()
                .Bind(InfoTabUiItemSource)
                .Subscribe()
                .DisposeWith(disposables);

            // The command must exist before LoadInfoTabs starts, because every InfoTabUi captures
            // it at construction. This is why the Task.Run call comes last.
            InfoTabUiClickCmd = ReactiveCommand.Create<InfoTabUi>(SelectInfoTabUi)
                .DisposeWith(disposables);

            // Clearing the flag inside the handler raises another notification, which returns at
            // the early check. Setting the flag to true while it is already true raises nothing,
            // so a pending pass uses whichever tab is selected when it runs.
            this.WhenAnyValue(p => p._isFlowDocProcessingNeeded)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(p =>
                {
                    lock (_lock)
                    {
                        if (!_isFlowDocProcessingNeeded)
                        {
                            return;
                        }
                        _isFlowDocProcessingNeeded = false;

                        _selectedInfoTabUi.CreateFlowDocument(UserData);
                        FlowDocument = _selectedInfoTabUi.FlowDocument;
                    }
                })
                .DisposeWith(disposables);

            Task.Run(LoadInfoTabs);
        }

        /// <summary>
        /// The system summary tab, from product "MsftOs" with a path ending in "SystemInfo.xaml",
        /// is added first. All other non-"MsftOs" tabs follow, ordered by product short name. The
        /// SepConsole findings document is left out of that list. The first item is then selected
        /// automatically.
        /// </summary>
        private void LoadInfoTabs()
        {
            try
            {
                using (var dbReader = UserData.DbFile.GetDbReader())
                {
                    var systemSummaryStr = "MsftOs";
                    var archivePathEnding = "SystemInfo.xaml";

                    var firstInfoTabUi = dbReader.All<Database.Models.DalreLin.SdInfoTab>().FirstOrDefault(p => p.ProductShortNameStr == systemSummaryStr && p.ArchivePath.EndsWith(archivePathEnding));
                    if (firstInfoTabUi != null)
                    {
                        _infoTabItems.Add(new InfoTabUi(firstInfoTabUi, InfoTabUiClickCmd));
                    }

                    // Every "MsftOs" row is excluded here, so the only "MsftOs" tab that can
                    // appear is the system summary added above.
                    var infoTabs = dbReader.All<Database.Models.DalreLin.SdInfoTab>()
                        .Where(p => p.ProductShortNameStr != systemSummaryStr && p.ArchivePath != @"Documents/DalreLin/SepConsolePsFindings.xaml")
                        .OrderBy(p => p.ProductShortNameStr);
                    foreach (var sdInfoTab in infoTabs)
                    {
                        _infoTabItems.Add(new InfoTabUi(sdInfoTab, InfoTabUiClickCmd));
                    }
                }
                if (_infoTabItems.Items.Any())
                {
                    // Runs on the background thread. Selection only sets properties and the flag,
                    // and the document work is handed to the main-thread subscriber.
                    SelectInfoTabUi(_infoTabItems.Items.ElementAt(0));
                }
            }
            catch (Exception e)
            {
                LogFile.Current.Write(e);
            }
        }

        /// <summary>
        /// Called both by the click command and by the loader. The previous tab is deselected
        /// first, so at most one item has IsSelected true.
        /// </summary>
        private void SelectInfoTabUi(InfoTabUi infoTabUi)
        {
            if (_selectedInfoTabUi != null)
            {
                _selectedInfoTabUi.IsSelected = false;
            }
            _selectedInfoTabUi = infoTabUi;
            _selectedInfoTabUi.IsSelected = true;

            lock (_lock)
            {
                _isFlowDocProcessingNeeded = true;
            }
        }
    }
}
