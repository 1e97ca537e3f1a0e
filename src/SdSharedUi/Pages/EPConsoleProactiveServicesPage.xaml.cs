/*
 * Binds this page's flow document viewer and save button to its view model each time the page is
 * activated. The button runs the save command and is shown only while CanSaveDocumentAs is true,
 * and all bindings are disposed on deactivation.
 */
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Diag.Ui.Pages;

public partial class EPConsoleProactiveServicesPage : ReactiveUserControl<EPConsoleProactiveServicesPageVm>
{
    public EPConsoleProactiveServicesPage()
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
