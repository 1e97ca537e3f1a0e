/*
 * Wizard step that lists the checked products from the shared tree and lets the user toggle
 * logging and options per product or for all at once. Each change recomputes an options status
 * that colours the status text and enables or disables Next. When any listed product has logging
 * on, a Reproduce Issue step is added to the wizard, and it is removed when none does. If
 * background initialization is not finished, a worker thread polls it once per second and then
 * raises IsBackgroundInitDone, and a main-thread subscription recomputes the status. A
 * command-line skip or a product-logging reboot state makes activation press Next at once.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media;
using Diag.CmdLineCommands;
using Diag.Collect.Win.Ui.Wizards.ForSupportWizard;
using Diag.Collect.Win.Ui.Wizards.Scan.Reproduce;
using Diag.Collect.Win.Ui.Wizards.Scan.SelectProduct.ProductPicker;
using Diag.Database;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Diag.Collect.Win.Ui.Wizards.Scan.SelectProduct;

public class SelectProductVm : WizardViewModel, IForSupportWizardDto
{
    /// <summary>
    /// Written by the polling task and read on the UI thread, so it is volatile. While it is true,
    /// SetOptionsStatus does not start a second poller.
    /// </summary>
    private volatile bool _isCheckingBackgroundInitialization;
    private readonly UserData _userData;
    private readonly Diag.Properties _properties;
    /// <summary>
    /// Counts activations so the tree is loaded into TreeProds only on the first one.
    /// </summary>
    private int _onActivedCnt;

    public const string StepTitleId = "Select Products";

    [Reactive]
    public bool IsBackgroundInitDone { get; set; }

    public ForSupportWizardDto ForSupportWizardDto { get; set; }

    public ReactiveCommand<Unit, Unit> CustomizeCmd { get; set; }
    public ReactiveCommand<Unit, Unit> EnableAllCmd { get; set; }
    public ReactiveCommand<Unit, Unit> DisableAllCmd { get; set; }

    [Reactive]
    public bool IsAllProductLoggingVisible { get; set; }

    [Reactive]
    public bool IsOptionsStatusVisible { get; set; }

    [Reactive]
    public string OptionsStatus { get; set; }

    [Reactive]
    public SolidColorBrush? OptionsStatusColor { get; set; }

    public IObservableCollection<TreeProdComponent> Products { get; } = new ObservableCollectionExtended<TreeProdComponent>();
    /// <summary>
    /// The working list of checked products. The commands, the status computation and the Reproduce
    /// step logic all read this list, and Products mirrors it for the view.
    /// </summary>
    private readonly SourceList<TreeProdComponent> _productSourceList = new();
    public IObservableCollection<TreeProdComponent> TreeProds { get; set; } = new ObservableCollectionExtended<TreeProdComponent>();

    public SelectProductVm(WizardVm wizardVm, ForSupportWizardDto forSupportWizardDto, Diag.Properties properties) : base(wizardVm)
    {
        ForSupportWizardDto = forSupportWizardDto;
        _properties = properties;
        _userData = _properties.UserData;
    }

    protected override void OnActivated(System.Reactive.Disposables.CompositeDisposable disposables)
    {
        WizardVm.BackButton.IsVisible = false;
        WizardVm.NextButton.IsVisible = true;
        WizardVm.CancelButton.IsVisible = true;

        // The tree load runs only on the first activation; the list binding, commands and the init
        // subscription are rebuilt on every activation.
        Products.Clear();
        // Observable list (above) which will hold products from the _productSourceList
        _productSourceList.Connect()
            .ObserveOn(RxApp.MainThreadScheduler)
            .AutoRefresh()
            .Bind(Products, 25)
            .Subscribe().DisposeWith(disposables);

        // Post-increment makes the test true only when the count was zero, that is on the first
        // activation.
        if (_onActivedCnt++ == 0)
        {
            TreeProds.Load(ForSupportWizardDto.Tree!);
        }

        CustomizeCmd = ReactiveCommand.Create<Unit>(p =>
        {
            // The picker writes each product's IsSelected from the check boxes when OK is pressed.
            // Cancel leaves the list as it was.
            var picker = new ProductPicker.ProductPicker(ForSupportWizardDto.Tree!);
            if (picker.ShowDialog() != true)
            {
                return;
            }

            // Database entries are initialized before the product list is rebuilt from the new
            // check states.
            DoInitDbEntries();
            UpdateProducts();
        });

        EnableAllCmd = ReactiveCommand.Create<Unit>(p =>
        {
            AllProductLogging(true);
        });
        DisableAllCmd = ReactiveCommand.Create<Unit>(p =>
        {
            AllProductLogging(false);
        });

        // MonitorBackgroundInit sets IsBackgroundInitDone from a worker thread, so the status is
        // recomputed on the main thread once the flag turns true.
        this.WhenPropertyChanged(p => p.IsBackgroundInitDone)
            .ObserveOn(RxApp.MainThreadScheduler)
            .Where(p => p.Value)
            .Subscribe(p =>
            {
                if (!p.Value)
                {
                    return;
                }

                SetOptionsStatus();
            })
            .DisposeWith(disposables);

        // Runs on every activation, so the list, the Reproduce step and the status follow any
        // change made while the step was away.
        UpdateProducts();

        // --cmdline sd-skip:si,st-first - Skip to Reboot if needed

        var cmdLineSdSkip = _properties.CmdLine.FindCommand<CmdLineSdSkip>("sd-skip");
        // A skip needs the sd-skip command to be present and to carry the Reboot option with the
        // First check. A missing command gives false.
        var cmdLineIsSkip = cmdLineSdSkip?.IsPresent == true && (cmdLineSdSkip?.IsOptionPresent(CmdLineSdSkip.OptionType.Reboot, CmdLineSdSkip.CheckType.First) ?? false);

        // --cmdline sd-skip:si,st-first or SD Reboot - In wizard you can't get past this step, so jump to Next.
        if (_userData.RebootState == CmdLineSdReboot.StateType.ProdLogging || cmdLineIsSkip)
        {
            // Executes Next with no user input, so the step is passed over.
            WizardVm.NextButton.Command.Execute(null);
        }
    }

    private void AllProductLogging(bool isLoggingEnabled)
    {
        // Iterates over a snapshot because OnLoggingButton can change product state during the
        // loop.
        foreach (var treeProduct in _productSourceList.Items.ToList())
        {
            // Only products that have a logging UI and are not already in the wanted state are
            // toggled. For example, EnableAll on three products where one is already enabled
            // toggles two.
            if (treeProduct.Product.HasLoggingUi && treeProduct.Product.IsLoggingEnabled != isLoggingEnabled)
            {
                OnLoggingButton(treeProduct);
            }
        }
    }

    /// <summary>
    /// SpecialDiags that need an (!AT LEAST ONE!) extra initialization with selected profile names and which has got IsInitDbEntriesAfterCustomize==true => Run InitDbEntries(userData);
    /// </summary>
    private void DoInitDbEntries()
    {
        // Becomes true if any node in any root was initialized, so the queues are flushed and the
        // maps refilled once, not once per product.
        var isInit = false;
        foreach (var treeProd in ForSupportWizardDto.Tree!)
        {
            if (DoInitDbEntries(treeProd, false))
            {
                isInit = true;
            }
        }

        if (!isInit)
        {
            return;
        }

        _userData.FlushQueues();
        _userData.SdMaps.Fill(_userData.DbConfig);
    }

    private bool DoInitDbEntries(TreeProdComponent treeProdComponent, bool isReInit)
    {
        // A node is initialized only when it is fully checked, its product is installed, and the
        // product asks for initialization after customizing. Null at any level skips it.
        if (treeProdComponent.IsChecked == true)
        {
            if (treeProdComponent.Product?.SdProduct?.IsInstalled == true)
            {
                if (treeProdComponent.Product?.IsInitDbEntriesAfterCustomize ?? false)
                {
                    treeProdComponent.Product.InitDbEntries(_userData);
                    isReInit = true;
                }
            }
        }

        // Loop through the child nodes. 
        foreach (var treeProdC in treeProdComponent.Items)
        {
            // The flag is passed down and returned, so once any node sets it to true it stays true
            // for the rest of the walk.
            isReInit = DoInitDbEntries(treeProdC, isReInit);
        }

        return isReInit;
    }

    private void UpdateProducts()
    {
        _productSourceList.Clear();
        // Only fully checked nodes that carry a product are listed. Group nodes and partly checked
        // nodes are left out.
        _productSourceList.AddRange(ForSupportWizardDto.FlattenTree().Where(p => p.IsChecked == true && p.Product != null));

        // The reboot state also counts as debugged, so the Reproduce step is kept after a restart
        // into product logging even if no product reports logging enabled.
        var isDebugged = _productSourceList.Items.Any(p => p.Product.IsLoggingEnabled) || _userData.RebootState == CmdLineSdReboot.StateType.ProdLogging;
        // The Enable All and Disable All controls are shown only when at least one listed product
        // has a logging UI.
        IsAllProductLoggingVisible = _productSourceList.Items.Any(p => p.Product.HasLoggingUi);

        HandleReprocessStep(isDebugged);
        SetOptionsStatus();
    }

    /// <summary>
    /// Enable/Disable button has been clicked/toggled
    /// </summary>
    public void OnLoggingButton(TreeProdComponent treeProduct)
    {
        // Log startup Enable/Disable toggle
        treeProduct.Product.LogEnableDisable(_userData);

        // Start up activity has changed, so adjust Ui
        treeProduct.LoggingButtonText = treeProduct.Product.IsLoggingEnabled ? TreeProdComponent.LoggingEnabled : TreeProdComponent.LoggingDisabled;

        // Unlike UpdateProducts, this check looks only at the products' logging flags and not at
        // the reboot state.
        var isDebugged = _productSourceList.Items.Any(p => p.Product.IsLoggingEnabled);
        HandleReprocessStep(isDebugged);
    }

    /// <summary>
    /// Options button has been clicked
    /// </summary>
    public void OnLoggingOptionsButton(TreeProdComponent treeProduct)
    {
        // Start up Options have changed, so adjust Ui
        treeProduct.Product.LogUi(_userData); // Log startup Ui changes
        // The button text is read back from the product after its UI has run, so it shows the real
        // state.
        treeProduct.LoggingButtonText = treeProduct.Product.IsLoggingEnabled ? TreeProdComponent.LoggingEnabled : TreeProdComponent.LoggingDisabled;

        var isDebugged = _productSourceList.Items.Any(p => p.Product.IsLoggingEnabled);
        HandleReprocessStep(isDebugged);
    }

    public void OnOptionsButton(TreeProdComponent treeProduct)
    {
        treeProduct.Product.OptionUi(_userData); // Log Options Ui changes
        treeProduct.OptionsButtonText = treeProduct.Product.OptionStateAsString; // Options have changed, so adjust Ui
        // Option changes can affect whether Next is allowed, so the status is recomputed.
        SetOptionsStatus();
    }

    private void SetOptionsStatus()
    {
        var optionStatus = new OptionsStatus(_productSourceList.Items).ComputeStatus();

        // Taken from the computed status. The main-thread subscription reacts only when this value
        // becomes true.
        IsBackgroundInitDone = optionStatus.IsBackgroundInitDone;

        OptionsStatus = optionStatus.Status;
        OptionsStatusColor = optionStatus.IsNextButtonEnabled ? Brushes.Green : Brushes.Red;

        WizardVm.NextButton.IsEnabled = optionStatus.IsNextButtonEnabled;
        IsOptionsStatusVisible = !string.IsNullOrEmpty(optionStatus.Status);

        // Starts the poller only when initialization is still pending and no poller is running.
        if (!IsBackgroundInitDone && !_isCheckingBackgroundInitialization)
        {
            // Not running in UI thread, so allow MSTest to finish (Task.Run is async)
            _ = Task.Run(MonitorBackgroundInit);
        }
    }

    private void MonitorBackgroundInit()
    {
        _isCheckingBackgroundInitialization = true;
        // Polls once per second until the computed status reports the background initialization
        // done.
        while (_isCheckingBackgroundInitialization)
        {
            try
            {
                var optionStatus = new OptionsStatus(_productSourceList.Items).ComputeStatus();
                if (optionStatus.IsBackgroundInitDone)
                {
                    break;
                }

                Thread.Sleep(1000); // Wait for 1000 milliseconds
            }
            catch
            {
                // Any exception while computing the status also ends the loop.
                break;
            }
        }

        _isCheckingBackgroundInitialization = false;
        // Set on every exit, whether by success or by exception. This fires the main-thread
        // subscription that recomputes the status.
        IsBackgroundInitDone = true;
    }

    private void HandleReprocessStep(bool isDebugEnabled)
    {
        var isReprocessStepPresent = WizardVm.WizSteps.Items.Any(p => p.StepTitle == "Reproduce Issue");
        // When logging state and step presence already match, nothing changes, so the step is
        // never added twice or removed when absent.
        if (isDebugEnabled == isReprocessStepPresent)
        {
            return;
        }

        if (isDebugEnabled)
        {
            AddReproduceStep();
        }
        else
        {
            RemoveReproduceStep();
        }
    }

    private void AddReproduceStep()
    {
        // Find the Reproduce step
        var wizScans = WizardVm.WizSteps.Items.FirstOrDefault(p => p.StepTitle == "Reproduce Issue");
        if (wizScans != null)
        {
            return;
        }

        // Find the ScanOptions step
        var wizScanOptions = WizardVm.WizSteps.Items.FirstOrDefault(p => p.StepTitle == "Scan Options");
        // Without a Scan Options step there is no place to insert, so no Reproduce step is added.
        if (wizScanOptions == null)
        {
            return;
        }

        // Create the Reproduce
        var wizReproduce = new WizStep("Reproduce Issue", new ReproduceVm(WizardVm, _properties));

        // Insert the Reproduce step BEFORE the ScanOptions
        WizardVm.WizSteps.Insert(wizScanOptions.Ordinal, wizReproduce);
    }

    private void RemoveReproduceStep()
    {
        // Find the Reproduce step
        var wizReproduce = WizardVm.WizSteps.Items.FirstOrDefault(p => p.StepTitle == "Reproduce Issue");
        // Nothing to remove when the step is absent.
        if (wizReproduce == null)
        {
            return;
        }

        // Remove the Reproduce step
        WizardVm.WizSteps.RemoveAt(wizReproduce.Ordinal - 1);
    }
}
