/*
 * Code-behind for the view that shows a RocksDbVm. It takes a RocksDbVm DataContext as its
 * ViewModel and, while active, binds that model's SdDataGridVm to the embedded grid.
 */
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using Diag.Ui.CustomControls;
using ReactiveUI;

namespace Diag.Ui.CustomControls
{
    /// <summary>
    /// Interaction logic for RocksDb.xaml
    /// </summary>
    public partial class RocksDb
    {
        public RocksDb()
        {
            InitializeComponent();
            this.DataContextChanged += ViewDataContextChanged;

            this.WhenActivated(disposables =>
            {
                this.Bind(ViewModel, vm => vm.SdDataGridVm,
                    v => v.sdDataGrid.ViewModel).DisposeWith(disposables);
            });
        }

        void ViewDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (DataContext == null)
            {
                // A null DataContext unhooks this handler, so later DataContext changes are no
                // longer picked up.
                this.DataContextChanged -= ViewDataContextChanged;
                return;
            }

            if (DataContext is RocksDbVm vm)
            {
                ViewModel = vm;
            }
        }
    }
}
