/*
 * View model for the wizard step that lists the products checked in the shared support-wizard data
 * and lets the user set logging for each one. Each activation rebuilds a source list, which a
 * DynamicData pipeline mirrors into Products for the view on the main thread. OnLoggingButton and
 * UpdateProducts both end in UpdateLoggingStatus, the only place after setup that changes the
 * status text and enables Next. Next stays disabled until a listed product has logging enabled or
 * the reboot state is ProdLogging.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Diag.CmdLineCommands;
using Diag.Collect.Win.Ui.Wizards.ForSupportWizard;
using Diag.Collect.Win.Ui.Wizards.Scan.SelectProduct;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using CmdLineSdReboot = Diag.CmdLineCommands.CmdLineSdReboot;

namespace Diag.Collect.Win.Ui.Wizards.Scan.SelectLoggingProduct;

public class SelectLoggingProductVm: WizardViewModel, IForSupportWizardDto
{
    public ForSupportWizardDto ForSupportWizardDto { get; set; }= null!;
    private readonly UserData _userData;
    private int _onActivedCnt;
    [Reactive] public string LoggingStatus { get; set; }
    /// <summary>
    /// Last computed logging state, kept so UpdateLoggingStatus can skip work when nothing has
    /// changed.
    /// </summary>
    private bool _isLoggingEnabled;
    public IObservableCollection<TreeProdComponent> Products { get; } = new ObservableCollectionExtended<TreeProdComponent>();
    private readonly SourceList<TreeProdComponent> _productSourceList = new();
    public IObservableCollection<TreeProdComponent> TreeProds { get; set; }= new ObservableCollectionExtended<TreeProdComponent>();
    private const string EnableLoggingForProduct = "Logging is not enabled for any products";
    public new const string StepTitleId = "Enable Logging";

    public SelectLoggingProductVm(WizardVm wizardVm, ForSupportWizardDto forSupportWizardDto, UserData userData)
        : base(wizardVm)
    {
        ForSupportWizardDto = forSupportWizardDto;
        _userData = userData;
    }
    protected override void OnActivated(System.Reactive.Disposables.CompositeDisposable disposables)
    {
        WizardVm.BackButton.IsVisible = false;
        WizardVm.NextButton.IsVisible = true;
        WizardVm.CancelButton.IsVisible = true;

        // Only the first activation resets the status, subscribes the pipeline and loads the tree.
        // AutoRefresh passes item property changes through to Products as well as additions and
        // removals.
        if (_onActivedCnt++ == 0)
        {
            _isLoggingEnabled = false;
            LoggingStatus = EnableLoggingForProduct;

            _productSourceList.Connect()
                .ObserveOn(RxApp.MainThreadScheduler)
                .AutoRefresh()
                .Bind(Products)                
                .Subscribe()
                .DisposeWith(disposables);
            TreeProds.Load(ForSupportWizardDto.Tree);
        }

        // Restores Next from the cached flag first. UpdateProducts may then change it if the
        // checked products or their logging state now differ.
        WizardVm.NextButton.IsEnabled = _isLoggingEnabled;
        // Runs before the reboot check, so in the ProdLogging state the status is cleared and Next
        // is enabled before the command executes.
        UpdateProducts();

        // In the ProdLogging reboot state the step counts as satisfied and advances by itself
        // without user input.
        if (_userData.RebootState == CmdLineSdReboot.StateType.ProdLogging)
        {
            WizardVm.NextButton.Command.Execute(null);
        }
    }

    public void OnLoggingButton(TreeProdComponent treeProduct)
    {
        // A product without a logging options window (Dspm) is toggled, as on the product step.
        if (treeProduct.Product.HasLoggingOptionsUi)
            treeProduct.Product.LogUi(_userData);
        else
            treeProduct.Product.LogEnableDisable(_userData);
        // The button text is read back from the product after the call, so it shows the resulting
        // state.
        treeProduct.LoggingButtonText = treeProduct.Product.IsLoggingEnabled ? "Enabled" : "Disabled";
        UpdateLoggingStatus();
    }

    private void UpdateProducts()
    {
        // The list is refilled on every activation so that checks changed on earlier steps take
        // effect. Only entries whose IsChecked is true and that have a product are kept.
        _productSourceList.Clear();
        _productSourceList.AddRange(ForSupportWizardDto.FlattenTree()
            .Where(p => p.IsChecked == true && p.Product is not null)
            .ToList());

        UpdateLoggingStatus();
    }

    private void UpdateLoggingStatus()
    {
        // With no product logging and no ProdLogging state, the result is false. That equals the
        // initial flag, so the early return leaves the status text and Next as OnActivated set
        // them.
        var isLoggingEnabled = _productSourceList.Items.Any(p => p.Product.IsLoggingEnabled) ||
                              _userData.RebootState == CmdLineSdReboot.StateType.ProdLogging;
            if (isLoggingEnabled == _isLoggingEnabled)
        {
            return;
        }

        LoggingStatus = isLoggingEnabled ? string.Empty: EnableLoggingForProduct;
        WizardVm.NextButton.IsEnabled = isLoggingEnabled;
        _isLoggingEnabled = isLoggingEnabled;
    }
}
