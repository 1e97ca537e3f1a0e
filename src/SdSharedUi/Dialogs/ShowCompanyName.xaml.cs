/*
 * Asks the user for a company name and closes with a true dialog result once a non-blank name is
 * confirmed. The window creates its view model with itself as the IClose target. On activation it
 * binds the text box both ways to CompanyName and binds the OK button to OkCmd. The view model
 * builds OkCmd on activation, and the command can run only while the name is not null, empty or
 * whitespace.
 */
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;

namespace Diag.Ui.Dialogs
{
    public partial class ShowCompanyName : ReactiveWindow<ShowCompanyNameVm>, IClose
    {
        public ShowCompanyName()
        {
            InitializeComponent();

            Owner = Application.Current.MainWindow;
            ViewModel = new ShowCompanyNameVm(this);

            this.WhenActivated(disposables =>
            {
                // Two-way binding, so each edit updates CompanyName and re-evaluates whether OK
                // can run.
                this.Bind(ViewModel, viewModel => viewModel.CompanyName, view => view.companyNameTextBox.Text).DisposeWith(disposables);
                this.OneWayBind(ViewModel, viewModel => viewModel.OkCmd, v => v.okButton.Command).DisposeWith(disposables);
            });
        }

        /// <summary>
        /// Sets the Dialogue result and closes the dialogue
        /// </summary>
        /// <param name="result"></param>
        public void Close(bool? result)
        {
            DialogResult = result;
            Close();
        }
    }

    public class ShowCompanyNameVm : ViewModel
    {
        private readonly IClose _close;

        [Reactive] public string CompanyName { get; set; }
        public ReactiveCommand<Unit, Unit> OkCmd { get; private set; }

        public ShowCompanyNameVm(IClose close)
        {
            _close = close;
        }

        protected override void OnActivated(System.Reactive.Disposables.CompositeDisposable disposables)
        {
            // For example, "" or "   " maps to false and "Acme" maps to true.
            var canOk = this.WhenAnyValue(p => p.CompanyName).Select(name => !string.IsNullOrWhiteSpace(name));

            // Recreated on each activation and disposed with it.
            OkCmd = ReactiveCommand.Create(() =>
            {
                _close.Close(true);
            }, canOk).DisposeWith(disposables);
        }
    }
}
