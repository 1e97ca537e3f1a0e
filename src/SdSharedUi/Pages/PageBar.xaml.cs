/*
 * Renders the page tab bar and runs the in-app viewer update. The view model mirrors the shared
 * page list for the tabs and, in the viewer build, starts a background check whose result shows
 * the update link. The link runs UpdateCmd: in a sandbox it has the sandbox apply the update and
 * exits. Otherwise it opens the download dialog, whose worker sets the download properties, and
 * the IsViewerDownloadDone watcher then starts the installer and shuts the app down.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Diag.Lib;
using Diag.Sandbox;
using Diag.Ui.CustomControls;
using Diag.Ui.Dialogs;
using Diag.Ui.Lib;
using Diag.Ui.Services;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Diag.Ui.Pages
{
    /// <summary>
    ///     Interaction logic for PageBar.xaml
    /// </summary>
    public partial class PageBar
    {
        public PageBar()
        {
            InitializeComponent();

            ViewModel = new PageBarVm();

            this.WhenActivated(
                disposables =>
                {
                    this.OneWayBind(ViewModel, vm => vm.Pages, v => v.pages.ItemsSource)
                        .DisposeWith(disposables);
                    this.OneWayBind(ViewModel, vm => vm.IsViewerUpdateAvail,
                            v => v.updateStackPanel.Visibility, vmToViewConverterOverride: new BooleanToVisibilityTypeConverter())
                        .DisposeWith(disposables);
                    this.OneWayBind(ViewModel, vm => vm.UpdateCmd, x => x.updateLinkArea.Command)
                        .DisposeWith(disposables);
                }
            );
        }

        /// <summary>
        /// Tab click handler: anything other than a page is ignored, and a page asks the page
        /// service to select it.
        /// </summary>
        public ICommand SelectPageCmd => new RelayCommand(
            o =>
            {
                var pageVm = o as PageViewModel;
                pageVm?.Clicked();
            }
        );
    }

    /// <summary>
    ///     The view model for <see cref="PageBar" />.
    /// </summary>
    public class PageBarVm : ViewModel
    {
        public PageBarVm()
        {
            // Subscribed once for the view model's lifetime rather than per activation. More than
            // 25 changes at once reset the bound collection.
            PageService.Current.Pages.Connect()
                .ObserveOn(RxApp.MainThreadScheduler)
                .Bind(Pages, 25)
                .Subscribe();

            // Only the viewer build creates the update checker; in other builds _viewerUpdate
            // stays null.
            if (Diag.Properties.Current.IsViewer)
            {
                _viewerUpdate = new ViewerUpdate(this).Check();
            }
        }

        public IObservableCollection<PageViewModel> Pages { get; } = new ObservableCollectionExtended<PageViewModel>();

        [Reactive] public bool IsViewerDownloadDone { get; set; }

        /// <summary>
        /// These properties are not reactive. The download worker sets them before raising
        /// IsViewerDownloadDone, and the watcher reads them only after that.
        /// </summary>
        public bool IsViewerDownloadError { get; set; }
        public string ViewerDownloadStatus { get; set; }
        [Reactive] public bool IsViewerUpdateAvail { get; set; }
        [Reactive] public ReactiveCommand<Unit, Unit> UpdateCmd { get; set; }
        private ViewerUpdate _viewerUpdate;

        protected override void OnActivated(CompositeDisposable disposables)
        {
            UpdateCmd = ReactiveCommand.Create<Unit>(
                p =>
                {
                    if (SdMessageBox.Show(
                            @"An update is available.  Do you want to download and install it?" +
                            Os.CrLf + Os.CrLf + @"If you click ""Yes"", this will close and then update this application.",
                            MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                    {
                        return;
                    }

                    // A sandbox applies the version the check found. A null or failed reply shows
                    // its error and keeps the app open; success exits.
                    if (SandboxServices.IsSandboxed)
                    {
                        var applyResp = SandboxServices.ApplyUpdate(_viewerUpdate.AvailableVersion);
                        if (applyResp == null || !applyResp.Ok)
                        {
                            SdMessageBox.Show($"Unable to install the update.  {applyResp?.Error}");
                            return;
                        }
                        Application.Current.Shutdown();
                        return;
                    }

                    _viewerUpdate.DownloadUpdate();
                }
            );

            // Emits the current value on subscribe and again on each change. The worker sets the
            // flag off the UI thread, so handling moves to the UI thread for dialogs and shutdown.
            this.WhenPropertyChanged(p => p.IsViewerDownloadDone)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(
                    p =>
                    {
                        // Skips the initial false value and the reset to false at the start of
                        // each download.
                        if (!IsViewerDownloadDone)
                        {
                            return;
                        }

                        if (IsViewerDownloadError)
                        {
                            SdMessageBox.Show($"Unable to download the update.  The error was: {ViewerDownloadStatus}");
                            return;
                        }

                        try
                        {
                            var arguments = "/i  \"" + _viewerUpdate.ViewerFile + "\"";
                            var process = Process.Start(new ProcessStartInfo(Path.Combine(Environment.SystemDirectory, "msiexec.exe"), arguments));
                            // An installer that failed to start or has already exited counts as a
                            // failure, and the app stays open. Otherwise the app exits while
                            // msiexec runs the quoted package path in install mode.
                            if (process == null || process.HasExited)
                            {
                                SdMessageBox.Show("Unable to launch the update file:" + Os.CrLf + _viewerUpdate.ViewerFile);
                            }
                            else
                            {
                                Application.Current.Shutdown();
                            }
                        }
                        catch (Exception err)
                        {
                            LogFile.Current.Write(err);
                            SdMessageBox.Show("Unable to launch the update.  The error was: " + err.Message);
                        }
                    }
                ).DisposeWith(disposables);
        }
    }
}
