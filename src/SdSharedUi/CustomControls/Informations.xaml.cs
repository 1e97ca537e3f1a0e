/*
 * View for the information panel: it takes its view model from an InformationsTabVm data context
 * and, once activated, binds the view model's tab visibility, tab items and flow document to the
 * infoTabsBorder, infoTabs and flowDocument controls.
 */
using System.Reactive.Disposables;
using System.Windows;
using Diag.Ui.Pages;
using ReactiveUI;

namespace Diag.Ui.CustomControls
{
    public partial class Informations : ReactiveUserControl<InformationsVm>
    {
        public Informations()
        {
            InitializeComponent();
            DataContextChanged += ViewDataContextChanged;

            this.WhenActivated(disposables =>
            {
                // BooleanToVisibilityHint.None maps true to Visible and false to Collapsed.
                this.OneWayBind(
                    ViewModel,
                    vm => vm.IsInfoTabsVisible,
                    v => v.infoTabsBorder.Visibility,
                    conversionHint: BooleanToVisibilityHint.None)
                    .DisposeWith(disposables);

                this.OneWayBind(
                    ViewModel,
                    vm => vm.InfoTabUiItemSource,
                    v => v.infoTabs.ItemsSource)
                    .DisposeWith(disposables);

                this.OneWayBind(
                    ViewModel,
                    vm => vm.FlowDocument,
                    v => v.flowDocument.Document)
                    .DisposeWith(disposables);
            });
        }

        private void ViewDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Clearing the data context unsubscribes the handler, so a later new data context will
            // not update ViewModel.
            if (DataContext == null)
            {
                DataContextChanged -= ViewDataContextChanged;
                return;
            }

            if (DataContext is InformationsTabVm informationsTabVm)
            {
                ViewModel = informationsTabVm.InformationsVm;
            }
        }        
    }
}
