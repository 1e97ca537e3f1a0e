/*
 * Hosts the collection status view. It creates its view-model from the current user data. While
 * the view is active, it shows the view-model's Items in the items control and releases that
 * binding on deactivation.
 */
using System.Reactive.Disposables;
using ReactiveUI;
using Diag.Ui.CustomControls;
using Diag.Lib;
using Diag.Database;
using Realms.Sync;
using Diag.Ui.Lib;
using System.Windows;

namespace Diag.Ui.Pages
{
    public partial class CollectionStatus : ReactiveUserControl<CollectionStatusVm>
    {
        /// <summary>Constructor.</summary>
        public CollectionStatus()
        {
            InitializeComponent();
            ViewModel = new CollectionStatusVm(Diag.Properties.Current.UserData);
            this.WhenActivated(disposables =>
            {
                this.OneWayBind(ViewModel, vm => vm.Items, v => v.items.ItemsSource)
                    .DisposeWith(disposables);
            });
        }
    }
}
