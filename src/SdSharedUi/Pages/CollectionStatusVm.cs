/*
 * Builds a short name/value summary of a collected database: the collecting tool's version, when
 * the data was collected and from which host. On activation the item list is bound to Items on the
 * UI thread and, while the list is still empty, filled from variables stored in the database. A
 * background task then downloads a version description and compares it with the collected version.
 * Setting IsVersionCheckValid hands the result to a UI-thread subscriber, which rewrites the
 * version row's text, color and weight.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Diag.Database;
using Diag.Lib;
using Diag.Ui.Lib;
using DynamicData;
using DynamicData.Binding;
using System.Threading.Tasks;
using Diag.Database.Models.DalreLin;
using ReactiveUI.Fody.Helpers;
using Realms;
using System.Windows.Media;
using System.Windows;

namespace Diag.Ui.Pages
{
    public class CollectionStatusVm : PageViewModel
    {
        /// <summary>
        /// Returned for any variable that is missing from the database; it is also compared against
        /// to pick a default platform.
        /// </summary>
        private const string Unknown = "Unknown";
        private string _version;
        private string _versionCreated;
        /// <summary>
        /// Result of comparing the downloaded version with the collected one. A positive value
        /// makes the version row bold orange-red; zero or less makes it green.
        /// </summary>
        private int _versionCheck;
        private DlVersion _dlVersion;
        /// <summary>
        /// The first row is kept here so the version check can update it in place after the list
        /// has been filled.
        /// </summary>
        private UiNameValue _versionItem;
        private SourceList<UiNameValue> _items;

        /// <summary>The file type this page is for.</summary>
        public override SdFileType ForSdFileType => SdFileType.DalreLinDatabase;

        /// <summary>Gets or sets a value indicating whether is UserData valid.</summary>
        [Reactive] private bool IsVersionCheckValid { get; set; }

        /// <summary>The data that populates the ItemsControl.</summary>
        [Reactive] public DynamicData.Binding.IObservableCollection<UiNameValue> Items { get; set; }

        /// <summary>Constructor.</summary>
        public CollectionStatusVm(UserData userData) : base(userData)
        {
            Items = new DynamicData.Binding.ObservableCollectionExtended<UiNameValue>();
            _items = new SourceList<UiNameValue>();
        }
        /// <summary>Activate Event.</summary>
        protected override void OnActivated(CompositeDisposable disposables)
        {
            // The previous binding was disposed on deactivation, but its rows stay in Items;
            // clearing them stops the new binding from adding the same rows a second time.
            Items.Clear();
            _items.Connect()
                .ObserveOn(ReactiveUI.RxApp.MainThreadScheduler)
                .AutoRefresh()
                .Bind(Items)
                .Subscribe()
                .DisposeWith(disposables);
            // Check Version
            this.WhenPropertyChanged(p => IsVersionCheckValid)
                .ObserveOn(ReactiveUI.RxApp.MainThreadScheduler)
                .Subscribe(p =>
                {
                    // The background check sets the flag from a worker thread. Any emission while
                    // the flag is false is ignored, including the one caused by the reset at the
                    // end of this handler.
                    if (IsVersionCheckValid == false)
                    {
                        return;
                    }
                    // For example, a positive comparison gives a bold OrangeRed row that names the
                    // latest version and its date. Zero or less gives a green, normal-weight row
                    // saying this is the latest version.
                    var foreground = (_versionCheck > 0)
                        ? new SolidColorBrush(Colors.OrangeRed)
                        : new SolidColorBrush(Colors.Green);
                    var fontWeight = (_versionCheck > 0) ? FontWeights.Bold : FontWeights.Normal;
                    var versionCheckValue = (_versionCheck > 0)
                        ? "The latest version is " + _dlVersion.Version + ", which was created on " + _dlVersion.Created
                        : "This is the latest version.";
                    _versionItem.Value = "Collected by " + _version + ", which was created on " + _versionCreated + ".  " + versionCheckValue;
                    _versionItem.Foreground = foreground;
                    _versionItem.FontWeight = fontWeight;
                    // Reset so that a later true from another check raises a change again; the
                    // change this reset raises is skipped by the guard above.
                    IsVersionCheckValid = false;
                })
                .DisposeWith(disposables);
            // Fill Items
            if (_items.Count == 0 && UserData.SdFileType.HasFlag(SdFileType.DalreLinDatabase))
            {
                // Runs only while the list is empty, so re-activation neither reads the database
                // nor adds rows again. Files without the DalreLin flag leave the list empty.
                FillItems();
            }
        }
        /// <summary>Load from database.</summary>
        private void FillItems()
        {
            // Any failure while opening or reading the database is logged, and the page shows
            // whatever rows were added before the failure.
            try
            {
                using (var realm = UserData.DbConfig.GetRealm())
                {
                    _version = GetVersion(realm);
                    _versionCreated = GetSdVar(realm, "DalreLin.VersionCreated");
                    var dalreLinTypeStr = GetSdVar(realm, "DalreLin.DalreLinTypeStr");
                    // A missing platform variable is treated as Windows; the platform picks both
                    // the host-name variable and the version file below.
                    if (dalreLinTypeStr == Unknown)
                    {
                        dalreLinTypeStr = "Win";
                    }
                    _versionItem = new UiNameValue("Version", "Collected by " + _version + ", which was created on " + _versionCreated + ".");
                    _items.Add(_versionItem);
                    _items.Add(new UiNameValue("Date", GetDate(realm)));
                    // Windows collections store the host in COMPUTERNAME and others in HOSTNAME,
                    // so a Linux collection reads MsftOs.Process.HOSTNAME.
                    var hostNamePath = dalreLinTypeStr == "Win" ? "MsftOs.Process.COMPUTERNAME" : "MsftOs.Process.HOSTNAME";
                    _items.Add(new UiNameValue("From", GetSdVar(realm, hostNamePath)));
                    // Get Version Results
                    Task.Run(() =>
                    {
                        // Runs on a pool thread so the download does not block the UI; only the
                        // platform string is passed in, not the realm.
                        CheckVersionStatus(dalreLinTypeStr);
                    });
                }
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
            }
        }
        /// <summary>Get the date string.</summary>
        private string GetDate(Realm realm)
        {
            // These two use Find directly rather than GetSdVar, so a missing value becomes an
            // empty string here instead of Unknown.
            var dateCreated = realm.Find<SdVar>("DalreLin.DateCreated");
            var timeZone = realm.Find<SdVar>("DalreLin.TimeZone");
            var dateCreatedUtc = GetSdVar(realm, "DalreLin.DateCreatedUtc");
            // With all three values present, the text reads "<date> in time zone '<zone>', UTC:
            // <utc>". With none present, it reads " in time zone '', UTC: Unknown".
            return dateCreated?.Value + " in time zone '" + timeZone?.Value + "', UTC: " + dateCreatedUtc;
        }
        /// <summary>Get the value of a stored variable.</summary>
        private string GetSdVar(Realm realm, string id)
        {
            var sdVar = realm.Find<SdVar>(id);
            return (sdVar != null) ? sdVar.Value : Unknown;
        }
        /// <summary>Get the product version string.</summary>
        private string GetVersion(Realm realm)
        {
            var productVersion = realm.Find<SdVar>("DalreLin.Version");
            if (productVersion == null)
            {
                return Unknown;
            }
            // The stored text is parsed as a Version. Text that does not parse throws here;
            // FillItems catches and logs it, and because this is its first read, no rows are
            // added.
            return new Version(productVersion.Value).ToMinetiaStandard();
        }
        /// <summary>Check if a new version is available</summary>
        private void CheckVersionStatus(string dalreLinTypeStr)
        {
            // The platform string picks which published version file is fetched.
            var filename = GetJsonFilename(dalreLinTypeStr);
            try
            {
                var uri = new Uri("https://downloads.example/tool/" + filename);
                var tmp = ViewerUpdate.GetStringWithAuth(uri);
                _dlVersion = Json.FromJsonString<DlVersion>(tmp, Json.SystemTextJsonVersion);
                // If the collected version is Unknown, constructing the Version throws here and
                // the exception is logged, so the version row keeps its initial text.
                _versionCheck = _dlVersion.Compare(new Version(_version));
                // Set only after both fields that the UI subscriber reads have been stored.
                IsVersionCheckValid = true;
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
            }
        }
        /// <summary>Get the version json file name.</summary>
        private string GetJsonFilename(string dalreLinTypeStr)
        {
            // Only Win and Linux map to a file name; any other value gives null.
            switch (dalreLinTypeStr)
            {
                case "Win":
                    return "TorvaTor.json";
                case "Linux":
                    return "DalreLinLinux.json";
                default:
                    return null;
            }
        }
    }
}
