/*
 * Drives the button shown at the top of a tab that has error command ids. On activation it shows
 * the button, then checks in a background task whether any of those commands logged an entry whose
 * type starts with "Exception". The result is stored in a private reactive state. A subscription
 * carries that state to the UI thread and picks the button image, and the errors command opens a
 * dialog listing the ids.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Ui.Dialogs;
using Diag.Ui.Images;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Diag.Ui.Pages
{
  public class TopOfTabVm : ViewModel
  {
    [Reactive]
    public TabViewModel TabViewModel { get; set; }

    [Reactive]
    public ImageSource ButtonImageSource{ get; set; }

    [Reactive]
    public bool IsButtonDisplayed{ get; set; }

    [Reactive]
    private StatusStateType _statusState { get; set; }

    public TopOfTabVm()
    {
      ButtonImageSource = WinUiImage.CreateImageSource("Unknown48.png");
    }

    private enum StatusStateType
    {
      Unknown = 0,
      IsOk    = 1,
      IsWarning = 2
    }

    public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> ErrorsCmd { get; set; }

    protected override void OnActivated(System.Reactive.Disposables.CompositeDisposable disposables)
    {
      if (TabViewModel.ErrorCmdIds.Count > 0)
      {
        IsButtonDisplayed = true;

        Task.Run( () => 
        {
          using (var dbReader = Properties.Current.UserData.DbFile.GetDbReader())
          {
            foreach (var errorCmdId in TabViewModel.ErrorCmdIds)
            {
              // The first id with an exception log sets IsWarning and stops the task. IsOk is set
              // after each clean id, so it stands only if no id matches.
              if (dbReader.All<SdCmdLog>().Where(p => p.SdCmdId == errorCmdId && p.Type.StartsWith("Exception")).Any())
              {
                _statusState = StatusStateType.IsWarning;
                return;
              }
              _statusState = StatusStateType.IsOk;
            }
          }
        });
      }

      // Any state other than IsOk, including the initial Unknown, gives the warning image.
      // ObserveOn is needed because the state is set on a worker thread.
      this.WhenAnyValue(p => p._statusState)
          .ObserveOn(RxApp.MainThreadScheduler)
          .Subscribe(p => ButtonImageSource = _statusState == StatusStateType.IsOk ? 
            WinUiImage.CreateImageSource("Ok48.png") : 
            WinUiImage.CreateImageSource("Warning48.png"))
          .DisposeWith(disposables);

      ErrorsCmd = ReactiveCommand.Create<System.Reactive.Unit>(p =>
      {
        var window = new ShowErrors(TabViewModel.ErrorCmdIds);
        window.ShowDialog();
      });
    }
  }
}
