/*
 * Code-behind for the information page. On activation it binds the view model's tab collection to
 * the tab list and the selected tab's FlowDocument to the document viewer, one way. It disposes
 * both bindings on deactivation.
 */
using Diag.Ui.Document.FlowDoc;
using ReactiveUI;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Diag.Ui.Pages
{
    public partial class InformationPage
    {
        public InformationPage()
        {
            InitializeComponent();

            this.WhenActivated((CompositeDisposable disposables) =>
            {
                this.OneWayBind(ViewModel,
                    vm => vm.InfoTabUiItemSource,
                    v => v.infoTabs.ItemsSource
                ).DisposeWith(disposables);

                this.OneWayBind(ViewModel,
                    vm => vm.FlowDocument,
                    v => v.flowDocument.Document
                ).DisposeWith(disposables);
            });
        }
    }
}
