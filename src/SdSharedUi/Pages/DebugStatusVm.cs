/*
 * Loads the debug actions and debug options of an installed product database into two lists for
 * the debug status page. On activation it binds each SourceList to its public collection on the UI
 * thread, then, if the file type includes Installed, fills the lists on a background task. The
 * background work sets a private flag, and a main-thread subscription copies it into
 * IsDebugEnabled, which the page binds to.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Diag.Database.Models.DalreLin;
using DynamicData;
using DynamicData.Binding;
using Realms;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Diag.Ui.Pages
{
    public class DebugStatusVm : PageViewModel
    {
        public override SdFileType ForSdFileType => SdFileType.Installed;

        /// <summary>
        /// Written from the background task; IsDebugEnabled mirrors it only through the main-thread
        /// subscription in OnActivated.
        /// </summary>
        [Reactive] private bool _isDebugEnabled { get; set; }
        [Reactive] public bool IsDebugEnabled { get; set; }

        private readonly SourceList<DebugStatusUi> _debugStatusUis = new SourceList<DebugStatusUi>();
        private readonly SourceList<DebugOptionUi> _debugOptionUis = new SourceList<DebugOptionUi>();
        public IObservableCollection<DebugStatusUi> DebugActionUis { get; } = new ObservableCollectionExtended<DebugStatusUi>();
        public IObservableCollection<DebugOptionUi> DebugOptionUis { get; } = new ObservableCollectionExtended<DebugOptionUi>();

        public DebugStatusVm(UserData userData) : base(userData)
        {
        }

        protected override void OnActivated(CompositeDisposable disposables)
        {
            // Cleared first so the new binding starts from empty rather than adding the source
            // list's items onto rows left from an earlier activation.
            DebugActionUis.Clear();
            _debugStatusUis.Connect()
                .ObserveOn(RxApp.MainThreadScheduler)
                .AutoRefresh()
                .Bind(DebugActionUis)
                .Subscribe()
                .DisposeWith(disposables);

            DebugOptionUis.Clear();
            _debugOptionUis.Connect()
                .ObserveOn(RxApp.MainThreadScheduler)
                .Bind(DebugOptionUis)
                .Subscribe()
                .DisposeWith(disposables);

            this.WhenPropertyChanged(p => p._isDebugEnabled)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(p => { IsDebugEnabled = _isDebugEnabled; })
                .DisposeWith(disposables);

            if (UserData.SdFileType.HasFlag(SdFileType.Installed))
            {
                Task.Run(UpdateActions);
            }
        }

        private void UpdateActions()
        {
            using (var realm = UserData.DbConfig.GetRealm())
            {
                var statusError = SdLogCmd.Enums.StatusType.Error.ToString();
                // Error actions are queried and added before all others, so they head the list.
                var sdLogActions = realm.All<SdLogAction>().Where(p => p.StatusStr == statusError);
                AddFromQuery(sdLogActions);

                var sdLogActions1 = realm.All<SdLogAction>().Where(p => p.StatusStr != statusError);
                AddFromQuery(sdLogActions1);
                AddLogOptionUi(realm);
            }

            // The flag becomes true when at least one action or option was loaded; with both lists
            // empty, the page shows its not-enabled notice.
            _isDebugEnabled = (_debugStatusUis.Count > 0) || (_debugOptionUis.Count > 0);
        }

        private void AddFromQuery(IQueryable<SdLogAction> sdLogActions)
        {
            using (var enumerator = sdLogActions.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var sdLogAction = enumerator.Current;
                    // A row counts as already present when both Name and Id match; on the first
                    // such match the method returns and stops reading the rest of that query.
                    var anyFound = _debugStatusUis.Items.Any(p => (p.Name == sdLogAction.Name) && (p.Id == sdLogAction.Id));
                    if (anyFound)
                    {
                        return;
                    }
                    _debugStatusUis.Add(new DebugStatusUi(sdLogAction, UserData));
                }
            }
        }

        private void AddLogOptionUi(Realm realm)
        {
            // Options are rebuilt from scratch on each load, unlike actions, which are only
            // appended.
            _debugOptionUis.Clear();
            foreach (var sdLogOption in realm.All<SdLogOption>())
            {
                _debugOptionUis.Add(new DebugOptionUi(sdLogOption, UserData));
            }
        }
    }
}
