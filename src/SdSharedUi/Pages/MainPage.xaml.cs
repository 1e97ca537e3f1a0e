/*
 * Shows whichever page is selected in the shared page list. The view binds its page host to the
 * view model's Page while active, and the view model recomputes Page whenever a page's selection
 * changes.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Diag.Ui.Pages
{
    public partial class MainPage
    {
        public MainPage()
        {
            InitializeComponent();

            this.WhenActivated
            (
                disposables =>
                {
                    this.OneWayBind(ViewModel, vm => vm.Page, v => v.page.ViewModel).DisposeWith(disposables);
                }
            );
        }
    }

    public class MainPageVm : ViewModel
    {
        [Reactive]
        public PageViewModel Page { get; set; }

        protected override void OnActivated(CompositeDisposable disposables)
        {
            // AutoRefresh re-emits an item when any of its properties changes, so an IsSelected
            // flip reaches the filter. Each emission resets Page to the first selected page in the
            // whole list, or to null if none is selected.
            PageService.Current
                .Pages.Connect()
                .ObserveOn(RxApp.MainThreadScheduler)
                .AutoRefresh()
                .Filter(p => p.IsSelected)
                .Subscribe(x => { Page = PageService.Current.Pages.Items.FirstOrDefault(p => p.IsSelected); });
        }
    }
}
