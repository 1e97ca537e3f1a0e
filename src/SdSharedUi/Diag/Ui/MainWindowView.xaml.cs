using System.Reactive.Disposables;
using ReactiveUI;

namespace Diag.Ui
{
    /// <summary>
    /// The main view: menu bar and page bar on top, status bar at the bottom, the selected page in
    /// the rest.
    /// </summary>
    public partial class MainWindowView
    {
        public MainWindowView()
        {
            InitializeComponent();

            this.WhenActivated(disposables =>
            {
                this.OneWayBind(ViewModel, vm => vm.MainPageVm, v => v.mainPage.ViewModel).DisposeWith(disposables);
            });
        }
    }
}
