/*
 * Shows the view model's flow document with a save button. On each activation it binds the
 * document, the button's command and the button's visibility to the view model, and it releases
 * those bindings when the page is deactivated.
 */
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Diag.Ui.Pages;

public partial class DlpEnforceProactiveServicesPage : ReactiveUserControl<DlpEnforceProactiveServicesPageVm>
{
    public DlpEnforceProactiveServicesPage()
    {
        InitializeComponent();
        this.WhenActivated(disposables =>
        {
            this.OneWayBind(ViewModel, p => p.FlowDocument, v => v.flowDocument.Document).DisposeWith(disposables);
            this.OneWayBind(ViewModel, p => p.SaveDocumentAsCmd, v => v.saveDocumentAsButton.Command).DisposeWith(disposables);
            this.OneWayBind(ViewModel, p => p.CanSaveDocumentAs, v => v.saveDocumentAsButton.Visibility, BooleanToVisibilityHint.None).DisposeWith(disposables);
        });
    }
}
