/*
 * Loads every scan record from the configuration database into display wrappers and exposes them
 * as a list and a HasScans flag. Activation clears both collections, binds the source list to the
 * public collection on the main thread, and starts the load on a worker thread when the user data
 * has the Previous file type. The worker sets the private _hasScans flag, and a subscription
 * copies it into the public HasScans on the main thread, where the view binds to it.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Diag.Ui.Pages
{
    public class ScanStatusVm : PageViewModel
    {
        private readonly SourceList<SdScanDtoUi> _sdScanDtoUis = new SourceList<SdScanDtoUi>();
        [Reactive] private bool _hasScans { get; set; }
        public override SdFileType ForSdFileType => SdFileType.Previous;
        [Reactive] public bool HasScans { get; set; }
        public IObservableCollection<SdScanDtoUi> SdScanDtoUis { get; } = new ObservableCollectionExtended<SdScanDtoUi>();

        public ScanStatusVm(UserData userData) : base(userData)
        {
        }

        protected override void OnActivated(System.Reactive.Disposables.CompositeDisposable disposables)
        {
            _sdScanDtoUis.Clear();
            SdScanDtoUis.Clear();
            _sdScanDtoUis.Connect().ObserveOn(RxApp.MainThreadScheduler).AutoRefresh().Bind(SdScanDtoUis).Subscribe().DisposeWith(disposables);
            this.WhenPropertyChanged(p => p._hasScans, notifyOnInitialValue: true)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(p =>
                    {
                        HasScans = _hasScans;
                    }
                ).DisposeWith(disposables);
            if(UserData.SdFileType.HasFlag(SdFileType.Previous))
            {
                Task.Run(AddSdScanDtoUi);
            }
        }

        private void AddSdScanDtoUi()
        {
            using(var realm = UserData.DbConfig.GetRealm())
            {
                foreach(var scan in realm.All<Database.Models.DalreLin.SdScan>())
                {
                    _sdScanDtoUis.Add(new SdScanDtoUi(scan, UserData.DbConfig.TimeZoneInfo));
                }
            }

            // Evaluated after the loop, so the flag is true only when at least one scan was added.
            _hasScans = _sdScanDtoUis.Count > 0;
        }
    }
}
