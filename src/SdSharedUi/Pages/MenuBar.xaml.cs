/*
 * Renders the application menu. The view creates its own view model, which mirrors the shared menu
 * service's items into an observable collection on the UI thread, and the view binds that
 * collection to its menu control while active.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Controls;
using DynamicData;
using DynamicData.Binding;
using Diag.Ui.Services.Menu;
using ReactiveUI;

namespace Diag.Ui.Pages
{
    /// <summary>
    ///     Interaction logic for MenuBar.xaml
    /// </summary>
    public partial class MenuBar
    {
        public MenuBar()
        {
            InitializeComponent();

            ViewModel = new MenuBarVm();

            this.WhenActivated(
                d =>
                {
                    this.OneWayBind(ViewModel, vm => vm.Menus, v => v.menu.ItemsSource).DisposeWith(d);
                }
            );
        }
    }

    public class MenuBarVm : ViewModel
    {
        public IObservableCollection<MenuItem> Menus { get; } = new ObservableCollectionExtended<MenuItem>();

        protected override void OnActivated(CompositeDisposable disposables)
        {
            // With a threshold of 25, a change set larger than that resets the bound collection
            // instead of applying items one by one. The subscription ends with this activation's
            // disposables.
            MenuService.Current
                .Items.Connect()
                .ObserveOn(RxApp.MainThreadScheduler)
                .Bind(Menus, 25)
                .Subscribe()
                .DisposeWith(disposables);
        }
    }
}
