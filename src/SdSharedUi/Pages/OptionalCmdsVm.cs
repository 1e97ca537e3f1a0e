/*
 * Shows the optional commands stored in the configuration database as a list bound to the UI. Each
 * activation clears the bound list, reconnects it to a private source list on the main thread, and
 * refills the source only when the user data has the Previous file type.
 */
using System;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Diag.Database.Models.DalreLin;
using Diag.Ui.Pages.HomePage.OptionalCmds;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
namespace Diag.Ui.Pages;

public class OptionalCmdsVm : PageViewModel
{
    public override SdFileType ForSdFileType => SdFileType.Previous;
    public IObservableCollection<OptionalCmd> OptionalCmds { get; } = new ObservableCollectionExtended<OptionalCmd>();
    private readonly SourceList<OptionalCmd> _optionalCmds = new SourceList<OptionalCmd>();

    public OptionalCmdsVm(UserData userData) : base(userData)
    {
    }

    protected override void OnActivated(System.Reactive.Disposables.CompositeDisposable disposables)
    {
        OptionalCmds.Clear();
        // AutoRefresh re-emits an item when one of its properties changes, so changes to a command
        // reach the bound list.
        _optionalCmds.Connect().ObserveOn(RxApp.MainThreadScheduler).AutoRefresh().Bind(OptionalCmds).Subscribe().DisposeWith(disposables);
        if(UserData != null && UserData.SdFileType.HasFlag(SdFileType.Previous))
        {
            AddOptionalCmds();
        }
    }

    private void AddOptionalCmds()
    {
        using(var realm = UserData.DbConfig.GetRealm())
        {
            _optionalCmds.Clear();
            if(realm.All<SdCmdOptional>().Count() == 0)
            {
                return;
            }
            // ToList reads every record before the realm is disposed at the end of the using
            // block.
            foreach(var sdCmdOptional in realm.All<SdCmdOptional>().ToList())
            {
                _optionalCmds.Add(OptionalCmd.Create(sdCmdOptional));
            }
        }
    }
}
