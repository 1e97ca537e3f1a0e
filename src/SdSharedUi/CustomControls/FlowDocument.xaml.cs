/*
 * View for a flow document: it picks up its view model from a FlowDocumentTabVm data context and,
 * once activated, shows that view model's FlowDocument in the flowDocument control.
 */
using System.Reactive.Disposables;
using System.Windows;
using Diag.Ui.Pages;
using ReactiveUI;

namespace Diag.Ui.CustomControls
{
    public partial class FlowDocument : ReactiveUserControl<FlowDocumentVm>
    {
        public FlowDocument()
        {
            InitializeComponent();
            DataContextChanged += ViewDataContextChanged;

            this.WhenActivated(disposables =>
            {
                this.OneWayBind(
                    ViewModel,
                    vm => vm.FlowDocument,
                    v => v.flowDocument.Document)
                    .DisposeWith(disposables);
            });
        }

        private void ViewDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // When the data context is cleared the handler unsubscribes itself, so later
            // data-context changes no longer set ViewModel.
            if (DataContext == null)
            {
                DataContextChanged -= ViewDataContextChanged;
                return;
            }

            if (DataContext is FlowDocumentTabVm flowDocumentTabVm)
            {
                ViewModel = flowDocumentTabVm.FlowDocumentVm;
            }
        }
    }
}
