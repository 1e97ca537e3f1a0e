/*
 * Holds three small dialogs and their view models: a scan viewer, a third-party list and a license
 * viewer. ShowScanVm pushes each scan assigned to it into two source lists, which are mirrored
 * onto UI-thread collections bound to the window's lists. ShowThirdPartyVm opens a modal
 * ShowLicense whenever an entry is selected and passes the chosen ThirdParty into the new window's
 * view model. ShowLicenseVm, on activation, loads an embedded RTF resource chosen by license type
 * into the rich text box handed over by its window. It then replaces the software and URL
 * placeholders with the entry's values.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Diag.Ui.Dialogs
{
    public partial class ShowScan
    {
        public ShowScan()
        {
            InitializeComponent();
            Owner = System.Windows.Application.Current.MainWindow;
            Title = Properties.Current.ToolName;

            ViewModel = new ShowScanVm();
            this.WhenActivated(disposables =>
                {
                    this.OneWayBind(ViewModel, vm => vm.SdScanDtoUis, v => v.scans.ItemsSource)
                        .DisposeWith(disposables);

                    this.OneWayBind(ViewModel, vm => vm.Components, v => v.components.ItemsSource)
                        .DisposeWith(disposables);
                }
            );
        }
    }

    public class ShowScanVm : ViewModel
    {
        /// <summary>
        /// Scans are written into these source lists; the public collections below change only
        /// through the UI-thread pipelines built in OnActivated.
        /// </summary>
        private readonly SourceList<Pages.SdScanDtoUi> _sdScanDtoUis = new SourceList<Pages.SdScanDtoUi>();
        private readonly SourceList<string> _components = new SourceList<string>();

        public IObservableCollection<Pages.SdScanDtoUi> SdScanDtoUis { get; } =
            new ObservableCollectionExtended<Pages.SdScanDtoUi>();

        public IObservableCollection<string> Components { get; } = new ObservableCollectionExtended<string>();

        [Reactive] public Pages.SdScanDtoUi SdScanDtoUi { get; set; }

        protected override void OnActivated(System.Reactive.Disposables.CompositeDisposable disposables)
        {
            // AutoRefresh re-emits an item when it raises a property change, so edits to a scan
            // already in the list reach the bound view.
            _sdScanDtoUis.Connect()
                .ObserveOn(RxApp.MainThreadScheduler) //after here we can bind to UI
                .AutoRefresh()
                .Bind(SdScanDtoUis)
                .Subscribe()
                .DisposeWith(disposables);

            _components.Connect()
                .ObserveOn(RxApp.MainThreadScheduler) //after here we can bind to UI
                .Bind(Components)
                .Subscribe()
                .DisposeWith(disposables);

            // The true argument also emits the value present at subscription, so a scan assigned
            // before activation is added. Each later assignment appends another scan and its
            // components to one flat list, and nothing is removed. Assigning the same instance
            // again raises no change, so it is not added twice.
            this
                .WhenPropertyChanged(p => p.SdScanDtoUi, true)
                .ObserveOn(RxApp.MainThreadScheduler) //after here we can bind to UI
                .Subscribe(p =>
                {
                    _sdScanDtoUis.Add(SdScanDtoUi);
                    _components.AddRange(SdScanDtoUi.Components);
                })
                .DisposeWith(disposables);
        }
    }

    public partial class ShowLicense : ReactiveWindow<ShowLicenseVm>
    {
        public ShowLicense()
        {
            InitializeComponent();

            Owner = System.Windows.Application.Current.MainWindow;
            Title = Properties.Current.ToolName;

            ViewModel = new ShowLicenseVm();
            // The view model writes straight into this control, so it must be handed over here,
            // before activation runs SetRtf.
            ViewModel.RtfTextBox = rtfTextBox;

            this.WhenActivated(disposables =>
                {
                }
            );
        }
    }

    public class ShowLicenseVm : ViewModel
    {
        /// <summary>
        /// Placeholder tokens expected in the license text; SetRtf swaps them for the entry's Name
        /// and Url.
        /// </summary>
        private const string Software = "[SOFTWARE]";
        private const string Url = "[URL]";
        public RichTextBox RtfTextBox { get; set; }
        /// <summary>
        /// Must be set before the window activates; SetRtf reads its Type, Name and Url.
        /// </summary>
        public ThirdParty ThirdParty { get; set; }

        protected override void OnActivated(System.Reactive.Disposables.CompositeDisposable disposables)
        {
            SetRtf();
        }

        private void SetRtf()
        {
            try
            {
                var assembly = System.Reflection.Assembly.GetExecutingAssembly();
                // Built from the enum member's name, e.g. LicenseType.Bsd3 gives
                // Diag.Ui.Dialogs.ShowThirdParty.ShowLicense.Bsd3.rtf, so each member needs an
                // embedded file named that way.
                var resourceName = $"Diag.Ui.Dialogs.ShowThirdParty.ShowLicense.{ThirdParty.Type}.rtf";

                using (var stream = assembly.GetManifestResourceStream(resourceName))
                using (var reader = new System.IO.StreamReader(stream!))
                {
                    string rtfContent = reader.ReadToEnd();

                    // Selection.Load takes a stream, so the text read above is turned back into
                    // UTF-8 bytes in a memory stream.
                    using (var rtfStream = new System.IO.MemoryStream(
                               System.Text.Encoding.UTF8.GetBytes(rtfContent)))
                    {
                        rtfStream.Position = 0;
                        // SelectAll makes Selection span the whole document, so Load replaces
                        // whatever the box held before.
                        RtfTextBox.SelectAll();
                        RtfTextBox.Selection.Load(rtfStream, System.Windows.DataFormats.Rtf);
                    }
                }

                // The name is replaced first and the URL second; the second pass reads the text
                // written by the first.
                Replace(Software, ThirdParty.Name);
                Replace(Url, ThirdParty.Url);
            }
            catch (Exception ex)
            {
                // A missing resource, an unset ThirdParty or a load error all end here. The
                // failure is only logged, and the box keeps whatever it had at that point.
                LogFile.Current.Write(ex);
            }
        }

        /// <summary>
        /// Takes the text of the current selection and swaps every occurrence of oldValue using
        /// String.Replace. It then selects the whole document again and writes the result back as
        /// plain text, e.g. "[SOFTWARE]" becomes the entry's Name.
        /// </summary>
        private void Replace(string oldValue, string newValue)
        {
            var text = RtfTextBox.Selection.Text.Replace(oldValue, newValue);
            RtfTextBox.SelectAll();
            RtfTextBox.Selection.Text = text;
        }
    }

    public partial class ShowThirdParty : ReactiveWindow<ShowThirdPartyVm>
    {
        public ShowThirdParty()
        {
            InitializeComponent();

            Owner = System.Windows.Application.Current.MainWindow;
            Title = Properties.Current.ToolName;

            ViewModel = new ShowThirdPartyVm();

            this.WhenActivated(disposables =>
                {
                    this.OneWayBind(ViewModel, vm => vm.Title, v => v.titleTextBlock.Text)
                        .DisposeWith(disposables);

                    this.OneWayBind(ViewModel, vm => vm.ThirdParties, v => v.thirdParties.ItemsSource)
                        .DisposeWith(disposables);

                    // A two-way binding, so picking a row in the list sets ThirdPartySelected,
                    // which the view model watches to open the license window.
                    this.Bind(ViewModel, vm => vm.ThirdPartySelected, v => v.thirdParties.SelectedItem)
                        .DisposeWith(disposables);
                }
            );
        }
    }

    public class ShowThirdPartyVm : ViewModel
    {
        /// <summary>
        /// Starts empty and is not filled by this class; whoever shows the dialog supplies the
        /// entries.
        /// </summary>
        public IObservableCollection<ThirdParty> ThirdParties { get; } = new ObservableCollectionExtended<ThirdParty>();
        [Reactive] public ThirdParty ThirdPartySelected { get; set; }

        public string Title => "Third-Party Software used by " + Properties.Current.ToolName;

        protected override void OnActivated(System.Reactive.Disposables.CompositeDisposable disposables)
        {
            // Fires on each new selection and also once at subscription with the starting value.
            this.WhenPropertyChanged(p => p.ThirdPartySelected, true)
                .ObserveOn(RxApp.MainThreadScheduler) //after here we can bind to UI
                .Subscribe(p =>
                {
                    // Covers the initial emission with no selection and a cleared selection, so
                    // neither opens a window.
                    if (ThirdPartySelected == null) return;
                    // The object initializer sets ThirdParty on the view model the ShowLicense
                    // constructor created, before ShowDialog activates it.
                    var showLicense = new ShowLicense()
                    {
                        ViewModel =
                        {
                            ThirdParty = ThirdPartySelected
                        }
                    };

                    // Blocks this handler until the license window closes. Choosing the same entry
                    // again raises no change, so the window does not reopen until the selection
                    // changes.
                    showLicense.ShowDialog();
                })
                .DisposeWith(disposables);
        }
    }

    /// <summary>
    /// Describes one third-party component for the list and the license window. Type picks the RTF
    /// resource, and Name and Url fill its placeholders.
    /// </summary>
    public class ThirdParty : ReactiveObject
    {
        public string Name { get; set; }
        public string Version { get; set; }
        public string Url { get; set; }
        public string LicenseTitle { get; set; }
        public LicenseType Type { get; set; }

        /// <summary>
        /// Each member's name is part of an embedded resource name in ShowLicenseVm.SetRtf, so
        /// renaming a member means renaming its RTF file as well.
        /// </summary>
        public enum LicenseType
        {
            Apache2,
            Bsd2,
            Bsd3,
            MitNet,
            Mit2,
            MitPortable,
            MitRangeTree,
            Etg,
        }

        public ThirdParty(LicenseType type, string version, string name, string url, string licenseTitle)
        {
            Type = type;
            Version = version;
            Name = name;
            Url = url;
            LicenseTitle = licenseTitle;
        }

        /// <summary>
        /// A static list built once per process, in declaration order. Each entry's Type decides
        /// which license RTF the license window loads.
        /// </summary>
        public static List<ThirdParty> SharedThirdParties = new()
        {
            new ThirdParty(LicenseType.Mit2, "6.3.0.90", "AvalonEdit", "http://www.avalonedit.net/", "MIT License"),
            new ThirdParty(LicenseType.Mit2, "8.3.27", "Dynamic Data", "https://dynamic-data.org/", "MIT License"),
            new ThirdParty(LicenseType.MitNet, "3.5.1", "DocumentFormat.OpenXml", "https://github.com/dotnet/Open-XML-SDK", "MIT License"),
            new ThirdParty(LicenseType.Mit2, "1.3.6", "K4os.Compression.LZ4", "https://github.com/MiloszKrajewski/K4os.Compression.LZ4", "MIT License"),
            new ThirdParty(LicenseType.Mit2, "1.3.6", "K4os.Compression.LZ4.Streams", "https://github.com/MiloszKrajewski/K4os.Compression.LZ4", "MIT License"),
            new ThirdParty(LicenseType.Mit2, "1.0.8", "K4os.Hash.xxHash", "https://github.com/MiloszKrajewski/K4os.Hash.xxHash", "MIT License"),
            new ThirdParty(LicenseType.MitNet, "8.0.0", "Microsoft.Bcl.AsyncInterfaces", "https://dot.net", "MIT License"),
            new ThirdParty(LicenseType.MitNet, "1.0.2277.86", "Microsoft.Web.WebView2", "https://aka.ms/webview", "MIT License"),
            new ThirdParty(LicenseType.Apache2, "2.23.1", "MongoDB.Bson", "https://www.mongodb.com/docs/drivers/csharp/", "MIT License"),
            new ThirdParty(LicenseType.Mit2, "13.0.3", "Newtonsoft.Json", "https://www.newtonsoft.com/json", "MIT License"),
            new ThirdParty(LicenseType.Bsd3, "5.0.1", "Ookii.Dialogs.Wpf", "https://github.com/ookii-dialogs/ookii-dialogs-wpf", "MIT License"),
            new ThirdParty(LicenseType.MitNet, "2.0.8", "Pharmacist.Common", "https://github.com/reactiveui/Pharmacist", "MIT License"),
            new ThirdParty(LicenseType.MitPortable, "0.26.0", "Portable.Xaml", "https://github.com/cwensley/Portable.Xaml", "MIT License"),
            new ThirdParty(LicenseType.MitNet, "19.5.41", "ReactiveUI", "https://reactiveui.net", "MIT License"),
            new ThirdParty(LicenseType.MitNet, "15.1.1", "ReactiveUI.Events.WPF", "https://reactiveui.net", "MIT License"),
            new ThirdParty(LicenseType.MitNet, "19.5.41", "ReactiveUI.Fody", "https://reactiveui.net", "MIT License"),
            new ThirdParty(LicenseType.MitNet, "19.5.41", "ReactiveUI.WPF", "https://reactiveui.net", "MIT License"),
            new ThirdParty(LicenseType.Mit2, "11.7.0", "Realm", "", "MIT License"),
            new ThirdParty(LicenseType.Apache2, "2.2.0", "Remotion.Linq", "http://relinq.codeplex.com/", "MIT License"),
            new ThirdParty(LicenseType.Bsd2, "8.10.0.45338", "RocksDB", "", "MIT License"),
            new ThirdParty(LicenseType.Mit2, "14.8.12", "Splat", "https://github.com/reactiveui/splat/", "MIT License"),
            new ThirdParty(LicenseType.MitNet, "2.0.0-beta4.22272.1", "System.CommandLine", "https://github.com/dotnet/command-line-api", "MIT License"),
            new ThirdParty(LicenseType.Mit2, "1.0.118", "System.Data.SQLite.Core", "https://system.data.sqlite.org/", "MIT License"),
            new ThirdParty(LicenseType.MitNet, "9.0.2", "System.IO.Packaging", "https://dot.net", "MIT License"),
            new ThirdParty(LicenseType.MitNet, "8.0.0", "System.IO.Pipelines", "https://dot.net", "MIT License")
        };
    }
}
