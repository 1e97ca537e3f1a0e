using System;
using System.ComponentModel;
using System.Reactive.Disposables;
using Diag.CmdLineCommands;
using Diag.Ui;
using Diag.Ui.Services.Menu;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace BriroZa
{
  /// <summary>
  /// The viewer's main window: hosts the shared shell (menu bar, page bar, main page and status
  /// bar) of <see cref="MainWindow"/>.
  /// </summary>
  public partial class ViewerMainWindow
  {
    public ViewerMainWindow()
    {
      InitializeComponent();
      Title = Diag.Properties.Current.AppTitle;
      ViewModel = new ViewerMainWindowVm();
      this.WhenActivated(disposables =>
      {
        // Brings the window to the front once without keeping it above other windows.
        Topmost = true;
        Topmost = false;
        Focus();
        this.OneWayBind(ViewModel,
            vm => vm.MainWindow.WindowViewModel,
            view => view.mainWindowViewModel.ViewModel)
          .DisposeWith(disposables);
      });
    }

    /// <summary>
    /// sd-open: once the window is up, the named archive (in the sandbox, the path the broker
    /// granted) is opened as File\Open does.
    /// </summary>
    private void ViewerMainWindow_OnContentRendered(object sender, EventArgs e)
    {
      var open = Diag.Properties.Current.CmdLine?.FindCommand<CmdLineStrArg>(CmdLineShared.SdOpen);
      if (open is { IsPresent: true } && !string.IsNullOrEmpty(open.CmdLineValue))
      {
        OpenReportMenu.Open(open.CmdLineValue);
      }
    }

    private void ViewerMainWindow_OnClosing(object sender, CancelEventArgs e)
    {
      // The opened archive is closed so its handle is released before its temporary copies are
      // deleted.
      var userData = Diag.Properties.Current.UserData;
      if (userData?.Sdz3File != null)
      {
        userData.Sdz3File.Close();
        userData.Delete(10);
      }
      Diag.Properties.Current.UserData = null;
    }
  }

  /// <summary>
  /// View model of the viewer's main window: the shared shell, showing its pages.
  /// </summary>
  public class ViewerMainWindowVm : Diag.Ui.ViewModel
  {
    [Reactive]
    public MainWindow MainWindow { get; set; }

    public ViewerMainWindowVm()
    {
      MainWindow = MainWindow.Current;
      MainWindow.ShowMainWindow();
    }
  }
}
