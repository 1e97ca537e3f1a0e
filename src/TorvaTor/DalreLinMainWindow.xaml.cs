using Diag.Lib;
using Diag.Ui;
using Diag.Ui.Services;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.ComponentModel;
using System.Reactive.Disposables;
using System.Windows;

namespace Diag.Collect.Win
{
  /// <summary>
  /// Interaction logic for DalreLinMainWindow.xaml
  /// </summary>
  public partial class DalreLinMainWindow
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="DalreLinMainWindow"/> class.
    /// </summary>
    /// <param name="winZip">Compression used by the support wizard.</param>
    public DalreLinMainWindow(IZipCompress winZip)
    {
      this.InitializeComponent();
      Title = Diag.Properties.Current.ToolName;
      ViewModel = new DalreLinMainWindowVm(winZip);
      this.WhenActivated(disposables =>
      {
        // Setting Topmost on and then off brings the window to the front once without keeping it
        // above other windows.
        Topmost = true; // bring the window to the front
        Topmost = false;
        Focus();
        // Xaml way of class ViewModelViewHost
        this.OneWayBind(ViewModel,
            vm => vm.MainWindow.WindowViewModel,
            view => view.mainWindowViewModel.ViewModel)
          .DisposeWith(disposables);
      });
    }

    private void DalreLinMainWindow_OnClosing(object sender, CancelEventArgs e)
    {
      // The sdz3 file is closed first so its handle is released before the user data folder may be
      // deleted.
      Diag.Properties.Current.UserData.Sdz3File.Close();
      LogFile.Current.Write($"Reboot scheduled for this instance? {Lib.SdRebooter.IsRebootScheduledForThisInstance}");
      LogFile.Current.Write($"Reboot scheduled for any instance? {Lib.SdRebooter.IsRebootScheduledForAnyInstance}");
      // When a reboot is scheduled for this instance, the realm database and sdz3 stay on disk for
      // the post-reboot tasks.
      if (!Lib.SdRebooter.IsRebootScheduledForThisInstance)
      {
        Diag.Properties.Current.UserData?.Delete(10);
      }
      else
      {
        LogFile.Current.Write("Skip deletion of .realm and sdz3 as post reboot tasks are scheduled.");
      }
      // Cleared in both branches so nothing after closing keeps using the user data.
      Diag.Properties.Current.UserData = null;
    }
  }

  /// <summary>
  /// View model of the main window
  /// </summary>
  public class DalreLinMainWindowVm : Diag.Ui.ViewModel
  {
    private MainWindow _mainWindow;

    [Reactive]
    public MainWindow MainWindow
    {
      get => _mainWindow;
      set => this.RaiseAndSetIfChanged(ref _mainWindow, value);
    }

    public DalreLinMainWindowVm(IZipCompress winZip)
    {
      // Takes the shared MainWindow instance; the wizard is shown on it when this view model is
      // constructed.
      MainWindow = MainWindow.Current;
      MainWindow.ShowWizard(Ui.Wizards.ForSupportWizard.ForSupportWizard.CreateWizardVm(Diag.Properties.Current, winZip));
    }
  }
}
