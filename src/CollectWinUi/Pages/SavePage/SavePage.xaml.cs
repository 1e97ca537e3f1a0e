/*
 * Defines a right-aligned Save page that works as a trigger. Activating it opens the save wizard
 * over the current user data, then returns the page service to the previous page.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using ReactiveUI;
using Diag.Ui;
using Diag.Ui.Pages;

namespace Diag.Collect.Win.Ui.Pages.SavePage;

/// <summary>
/// Interaction logic for SavePage.xaml
/// </summary>
public partial class SavePage : ReactiveUserControl<SavePageVm>
{
    public SavePage()
    {
        InitializeComponent();

        this.WhenActivated(disposables =>
        {
        });
    }
}

public class SavePageVm : PageViewModel
{
    public override SdFileType ForSdFileType => SdFileType.Cod;

    public SavePageVm(UserData userData, IZipCompress winZip) : base(userData)
    {
        Id = "Save";
        Title = "Save";
        IsRightAligned = true;
        _winZip = winZip;
    }
    protected override void OnActivated(System.Reactive.Disposables.CompositeDisposable disposables)
    {
        MainWindow.Current.ShowWizard(Collect.Win.Ui.Wizards.SaveWizard.SaveWizard.CreateWizardVm(
            UserData, _winZip));
        // Moving back straight after showing the wizard keeps the Save page from staying selected.
        // The next activation opens the wizard again.
        PageService.Current.MoveToPrevious();
    }

    private IZipCompress _winZip;
}
