/*
 * Shows the UiOption text of the view model's DebugOptionUi in a text element. The view model
 * starts with no DebugOptionUi, so the text stays empty until one is assigned.
 */
using Diag.Ui.Pages;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Reactive.Disposables;
using System.Windows;

namespace Diag.Ui.Dialogs
{
    public partial class ShowDebugOption : ReactiveWindow<ShowDebugOptionVm>
    {
        public ShowDebugOption()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            Title = Properties.Current.ToolName;
            ViewModel = new ShowDebugOptionVm();

            this.WhenActivated(disposables =>
            {
                this.OneWayBind(ViewModel, vm => vm.DebugOptionUi.UiOption, v => v.options.Text).DisposeWith(disposables);
            });
        }
    }

    public class ShowDebugOptionVm : ViewModel
    {
        /// <summary>
        /// Reactive, so assigning it after the window is created updates the bound text.
        /// </summary>
        [Reactive] public DebugOptionUi DebugOptionUi { get; set; }

        protected override void OnActivated(System.Reactive.Disposables.CompositeDisposable disposables)
        {
        }
    }
}
