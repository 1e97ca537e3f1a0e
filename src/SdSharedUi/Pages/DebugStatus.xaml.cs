/*
 * Hosts the debug status page: the constructor builds a DebugStatusVm from the current user data,
 * and once the view is activated it binds the view model's flag and two lists to the page,
 * releasing the bindings on deactivation. Double-clicking a row in either list opens a modal
 * dialog for the selected item.
 */
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Diag.Lib;
using Diag.Ui.Dialogs;
using ReactiveUI;
using UserControl = System.Windows.Controls.UserControl;

namespace Diag.Ui.Pages
{
    public partial class DebugStatus
    {
        public DebugStatus()
        {
            InitializeComponent();
            ViewModel = new DebugStatusVm(Diag.Properties.Current.UserData);

            this.WhenActivated(disposables =>
            {
                // The notice panel is inverted by hand here: it is shown while the flag is false
                // and collapsed once the flag turns true.
                this.OneWayBind(ViewModel, vm => vm.IsDebugEnabled, v => v.debugNotEnabled.Visibility,
                        b => b ? Visibility.Collapsed : Visibility.Visible)
                    .DisposeWith(disposables);

                this.OneWayBind(ViewModel, vm => vm.IsDebugEnabled, v => v.debugEnabled.Visibility)
                    .DisposeWith(disposables);

                this.OneWayBind(ViewModel, vm => vm.DebugOptionUis, v => v.debugOptions.ItemsSource)
                    .DisposeWith(disposables);

                this.OneWayBind(ViewModel, vm => vm.DebugActionUis, v => v.debugActions.ItemsSource)
                    .DisposeWith(disposables);
            });
        }

        private void DebugOptionUi_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Does nothing unless the sender is a ListView with a DebugOptionUi selected;
            // ShowDialog blocks until the dialog closes.
            if (sender is ListView listView)
            {
                if (listView.SelectedItem is DebugOptionUi debugOptionUi)
                {
                    var dialog = new ShowDebugOption
                    {
                        ViewModel =
                        {
                            DebugOptionUi = debugOptionUi
                        }
                    };
                    dialog.ShowDialog();
                }
            }
        }

        private void DebugActionUi_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (sender is ListView listView)
            {
                // Items in the actions list are DebugStatusUi rows, so the selected row itself is
                // handed to the command dialog.
                if (listView.SelectedItem is DebugStatusUi debugStatusUi)
                {
                    var dialog = new ShowDebugCmds(debugStatusUi);
                    dialog.ShowDialog();
                }
            }
        }
    }
}
