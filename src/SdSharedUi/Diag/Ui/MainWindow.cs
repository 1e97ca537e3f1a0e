using Diag.Ui.Pages;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Diag.Ui
{
    /// <summary>
    /// The content of the application window: either a wizard or the main view (menu bar, page bar,
    /// selected page and status bar). The window shows WindowViewModel in a ViewModelViewHost.
    /// </summary>
    public class MainWindow : ReactiveObject
    {
        public static MainWindow Current { get; } = new MainWindow();

        private MainWindowVm _mainWindowVm;

        [Reactive]
        public ViewModel WindowViewModel { get; set; }

        /// <summary>
        /// Replaces the window content with the wizard.
        /// </summary>
        public void ShowWizard(ViewModel wizardVm)
        {
            WindowViewModel = wizardVm;
        }

        /// <summary>
        /// Shows the main view; it is built once and kept for later returns from a wizard.
        /// </summary>
        public void ShowMainWindow()
        {
            _mainWindowVm ??= new MainWindowVm();
            WindowViewModel = _mainWindowVm;
        }
    }

    /// <summary>
    /// View model of the main view; the menu bar, page bar and status bar make their own view
    /// models, the page area shows the selected page of PageService.
    /// </summary>
    public class MainWindowVm : ViewModel
    {
        public MainPageVm MainPageVm { get; } = new MainPageVm();
    }
}
