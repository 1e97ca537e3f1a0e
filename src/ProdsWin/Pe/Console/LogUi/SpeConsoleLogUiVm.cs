/*
 * View model for the console logging dialog; on activation it creates OkCmd, which closes the view
 * with a true result.
 */
using System.Reactive;
using Diag.Ui;
using Diag.Ui.Dialogs;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Diag.Collect.Products.Win.Pe.Console.LogUi
{
    public class SpeConsoleLogUiVm : ViewModel
    {
        private IClose _view;
        /// <summary>
        /// Computed on each read and not raised as a change, so it shows the state that was set
        /// before binding; with no state, the title ends in an empty name.
        /// </summary>
        public string ProductTitle => $"Logging Options for {SpeConsoleUiState?.ComponentTitle}";

        [Reactive] public SpeConsoleUiState SpeConsoleUiState { get; set; }
        public ReactiveCommand<Unit, Unit> OkCmd { get; set; }

        public SpeConsoleLogUiVm(IClose view)
        {
            _view = view;
        }
        protected override void OnActivated(System.Reactive.Disposables.CompositeDisposable disposables)
        {
            OkCmd = ReactiveCommand.Create<Unit>(p =>
            {
               _view.Close(true);
            });
        }
    }
}
