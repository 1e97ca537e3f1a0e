using ReactiveUI;
using System.Reactive.Disposables;

namespace Diag.Ui.Dialogs
{
   
    public partial class ShowAbout : ReactiveUI.ReactiveWindow<ShowAboutVm>
    {
        public ShowAbout()
        {
            InitializeComponent();
            // Making the main window the owner keeps this dialog above it and ties it to the
            // owner's lifetime.
            Owner = System.Windows.Application.Current.MainWindow;
            Title = Diag.Properties.Current.ToolName;
            ViewModel = new ShowAboutVm();
            
            this.WhenActivated(disposables =>
            {
                this.OneWayBind(ViewModel, vm=> vm.Title, v=> v.titleTextBlock.Text).DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.Version, v => v.versionTextBlock.Text).DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.Copyright1, v => v.copyright1TextBlock.Text).DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.Copyright2, v => v.copyright2TextBlock.Text).DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.NameValues, v => v.itemsControl.ItemsSource).DisposeWith(disposables);
            });
        }
    }
}
