/*
 * Defines the home page, whose view binds the tasks panel visibility and two buttons to commands
 * on its view model. The view model keeps a DynamicData source list of buttons mirrored onto the
 * UI thread, seeded with one Exit or Cancel button. Each activation reports any scan error, hides
 * the tasks once a scan has started, and wires the task and collect commands to open the support
 * wizards. It then shuts the application down in auto mode and opens the archive file for writing.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DynamicData;
using DynamicData.Binding;
using Diag.Script;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Diag.Ui;
using Diag.Ui.Lib;
using Diag.Ui.Pages;

namespace Diag.Collect.Win.Ui.Pages.HomePage;

/// <summary>
/// Interaction logic for HomePage.xaml
/// </summary>
public partial class HomePage : ReactiveUserControl<HomePageVm>
{
    public HomePage()
    {
        InitializeComponent();

        this.WhenActivated(disposables =>
        {
            this.OneWayBind(ViewModel, vm => vm.IsTasksDisplayed, v =>
                v.tasksStackPanel.Visibility).DisposeWith(disposables);
            this.OneWayBind(ViewModel, vm => vm.TaskCmd, v => v.taskButton.Command)
                .DisposeWith(disposables);
            this.OneWayBind(ViewModel, vm => vm.CollectCmd, v => v.collectButton.Command)
                .DisposeWith(disposables);
        });
    }
}

public class HomePageVm : PageViewModel
{
    public HomePageVm(Diag.Properties properties, IZipCompress winZip) : base(properties.UserData)
    {
        Id = "Home";
        Title = "Home";

        _properties = properties;
        _winZip = winZip;

        // Changes to _buttons are replayed onto Buttons on the main thread. A batch of more than
        // 25 changes arrives as a single reset instead of separate changes.
        _buttons
            .Connect()
            .ObserveOn(RxApp.MainThreadScheduler)
            .Bind(Buttons, resetThreshold: 25)
            .Subscribe();

        // Always add the Exit/Cancel button.
        string content = properties.CmdLine.IsRunningInAutoMode() ? "Exit" : "Cancel";
        // Added after the pipeline above is connected, so this button flows through it into
        // Buttons.
        _buttons.Add(new Button()
        {
            Name = "Cancel",
            Content = content,
            Command = CancelCmd,
        });
    }

    protected override void OnActivated(System.Reactive.Disposables.CompositeDisposable disposables)
    {
        if (ScanError.IsError)
        {
            string error = Wizards.Scan.Collect.CollectVm.GetScanErrorText();
            Diag.Ui.Dialogs.SdMessageBox.Show("Unable to collect data due to error: " + error,
                MessageBoxButton.OK, MessageBoxImage.Error);
        }

        // IsScanStarted is static and shared by every HomePageVm, so once any code sets it, the
        // tasks panel is hidden on the next activation.
        IsTasksDisplayed = !IsScanStarted;

        TaskCmd = ReactiveCommand.Create<Unit>(p =>
        {
            MainWindow.Current.ShowWizard(
                Collect.Win.Ui.Wizards.ForSupportWizard.ForSupportWizard.CreateWizardVm(_properties, _winZip));
        }).DisposeWith(disposables);

        CollectCmd = ReactiveCommand.Create<Unit>(p =>
        {
            MainWindow.Current.ShowWizard(
                Collect.Win.Ui.Wizards.ForSupportWizard.ForSupportWizard.CreateScanWizardVm(_properties, _winZip));
        }).DisposeWith(disposables);

        // In auto mode the application is asked to shut down with exit code 0, after the scan
        // error report and command setup above.
        if (_properties.CmdLine.IsRunningInAutoMode())
        {
            Application.Current.Shutdown(0);
        }

        // The archive is opened in Write mode on every activation, after the auto-mode check.
        _properties.UserData.Sdz3File.Open(Archive.Sdz3File.ModeType.Write);
    }

    public override SdFileType ForSdFileType => SdFileType.Cod;

    [Reactive]
    public bool IsTasksDisplayed { get; set; }

    public ReactiveCommand<Unit, Unit> TaskCmd { get; set; }
    public ReactiveCommand<Unit, Unit> CollectCmd { get; set; }

    public ICommand CancelCmd
    {
        get
        {
            // Each read of this property builds a new RelayCommand, so the Cancel button keeps the
            // instance it read when the constructor created it.
            return new RelayCommand(o => MessageBox.Show("CancelCmd"));
        }
    }

    private Diag.Properties _properties;
    private IZipCompress _winZip;
    private SourceList<Button> _buttons { get; } = new SourceList<Button>();
    public IObservableCollection<Button> Buttons { get; } = new ObservableCollectionExtended<Button>();

    internal static bool IsScanStarted;
    private readonly ReactiveCommand<Unit, List<Diag.Product>> _command;
}
