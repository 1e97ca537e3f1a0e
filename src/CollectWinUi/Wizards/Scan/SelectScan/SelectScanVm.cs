/*
 * First wizard step, where the user picks a task. Each ScanType carries its own list of WizSteps.
 * Whenever Selected changes, the wizard's step list is rebuilt as this step followed by the chosen
 * type's steps. On activation the three task types are built once, the first is preselected, and
 * the wizard advances automatically in two cases: the saved reboot state is ProdLogging, or the
 * sd-skip command line asks to skip the PreCheck A check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Diag.Collect.Win.Ui.Wizards.ForSupportWizard;
using Diag.Collect.Win.Ui.Wizards.Scan;
using Diag.Collect.Win.Ui.Wizards.Scan.Collect;
using Diag.Collect.Win.Ui.Wizards.Scan.DetectProducts;
using Diag.Collect.Win.Ui.Wizards.Scan.OpenFile;
using Diag.Collect.Win.Ui.Wizards.Scan.Reproduce;
using Diag.Collect.Win.Ui.Wizards.Scan.ScanOptions;
using Diag.Collect.Win.Ui.Wizards.Scan.SelectLoggingProduct;
using Diag.Collect.Win.Ui.Wizards.Scan.SelectProduct;
using Diag.Collect.Win.Ui.Wizards.SaveWizard.Saving;
using Diag.Collect.Win.Ui.Wizards.SaveWizard.SaveCustomer;
using DynamicData;
using DynamicData.Binding;
using Diag;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Diag.Collect.Win.Ui.Wizards.Scan.SelectScan
{
    public class SelectScanVm : WizardViewModel, IForSupportWizardDto
    {
        public const string StepTitleId = "Select Task";
        public ForSupportWizardDto ForSupportWizardDto { get; set; }
        private readonly UserData _userData;
        private readonly Diag.Properties _properties;
        private readonly IZipCompress _winZip;

        [Reactive]
        public string SectionTitle { get; set; }

        public List<ScanType> ScanTypes { get; }

        [Reactive]
        public ScanType Selected { get; set; }

        /// <summary>
        /// The constructor only stores its dependencies. The scan types and their step view models
        /// are created later, in AddScanTypes, during activation.
        /// </summary>
        public SelectScanVm(WizardVm wizardVm, ForSupportWizardDto forSupportWizardDto, Diag.Properties properties, IZipCompress winZip) : base(wizardVm)
        {
            SectionTitle = "Select a Task";
            ScanTypes = new List<ScanType>();
            ForSupportWizardDto = forSupportWizardDto;
            _properties = properties;
            _userData = _properties.UserData;
            _winZip = winZip;
        }

        protected override void OnActivated(CompositeDisposable disposables)
        {
            SetWizardButtons();
            // The second argument makes the current Selected value emit at subscription as well as
            // on later changes. ObserveOn moves the handling onto the UI scheduler, because the
            // handler edits the wizard's step list.
            this.WhenPropertyChanged(p => p.Selected, true)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(p =>
                {
                    // The first step, expected to be this selection step, is captured before
                    // Clear. The list then becomes that step plus the selected type's steps; for
                    // example, choosing "Open File" leaves exactly two steps.
                    var first = WizardVm.WizSteps.Items.First();
                    if (Selected.WizSteps == null) return;
                    WizardVm.WizSteps.Clear();
                    WizardVm.WizSteps.Add(first);
                    WizardVm.WizSteps.AddRange(Selected.WizSteps);
                    SetWizardButtons();
                })
                .DisposeWith(disposables);
            this.WhenPropertyChanged(p => p.WizardVm.NextButton.IsEnabled, true)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(p =>
                {
                })
                .DisposeWith(disposables);
            AddScanTypes();
        }

        /// <summary>
        /// The early return makes this run once per instance. Later activations keep the same view
        /// models and the user's selection instead of rebuilding them.
        /// </summary>
        private void AddScanTypes()
        {
            if (ScanTypes.Count > 0)
                return;

            // A single SaveCustomerVm is shared by both collect task types. Each SavingVm receives
            // it, so the saving step works with the customer-information step of the same flow.
            var save = new SaveCustomerVm(WizardVm);
            // Each collect flow gets its own ScanOptionsVm, and that same instance is passed to
            // the flow's collect view model. The final constructor argument is true here and false
            // in the logging-only flow.
            var scanOptions = new ScanOptionsVm(WizardVm, ForSupportWizardDto, _userData, _properties, true);

            // The first type is preselected and marked checked. Assigning Selected triggers the
            // subscription that fills the wizard with this type's steps.
            Selected = new ScanType("Collect Product Data with Optional Product Logging",
                new List<WizStep>()
                    {
                    new WizStep("Detect Products", new DetectProductsVm(WizardVm, ForSupportWizardDto)),
                    new WizStep("Select Products", new SelectProductVm(WizardVm, ForSupportWizardDto, _properties)),
                    new WizStep("Scan Options", scanOptions),
                    new WizStep("Collect", new ScanCollectVm(WizardVm, ForSupportWizardDto, scanOptions, _userData)),
                    new WizStep("Customer Information", save),
                    new WizStep("Saving File", new SavingVm(WizardVm, save, _winZip)),
                    })
            {
                IsChecked = true
            };

            ScanTypes.Add(Selected);

            var scanOptions2 = new ScanOptionsVm(WizardVm, ForSupportWizardDto, _userData, _properties, false);
            ScanTypes.Add(
                new ScanType("Collect Product Logging Only",
                    new List<WizStep>()
                    {
                        new WizStep("Detect Products", new DetectProductsVm(WizardVm, ForSupportWizardDto)),
                        new WizStep("Enable Logging", new SelectLoggingProductVm(WizardVm, ForSupportWizardDto, _userData)),
                        new WizStep("Scan Options", scanOptions2),
                        new WizStep("Reproduce Issue", new ReproduceVm(WizardVm, _properties)),
                        new WizStep("Collect", new LoggingCollectVm(WizardVm, ForSupportWizardDto, scanOptions2, _userData)),
                        new WizStep("Customer Information", save),
                        new WizStep("Saving File", new SavingVm(WizardVm, save, _winZip)),
                    }));

            ScanTypes.Add(
                new ScanType("Open File",
                    new List<WizStep>()
                    {
                        new WizStep("Open File", new OpenFileVm(WizardVm, _userData))
                    }));

            SetWizardButtons();

            // sdPreCheckSkip is true only when the sd-skip command is present and its PreCheck
            // option includes CheckType.A. A missing command yields false through the
            // null-conditional checks.
            var cmdLineSdSkip = _properties.CmdLine.FindCommand<Diag.CmdLineCommands.CmdLineSdSkip>("sd-skip");
            bool sdPreCheckSkip = cmdLineSdSkip?.IsPresent == true &&
                                  (cmdLineSdSkip?.IsOptionPresent(Diag.CmdLineCommands.CmdLineSdSkip.OptionType.PreCheck,
                                      Diag.CmdLineCommands.CmdLineSdSkip.CheckType.A) ?? false);
            // automatically do next page, we have been rebooted!!
            if (_userData.RebootState == Diag.CmdLineCommands.CmdLineSdReboot.StateType.ProdLogging || sdPreCheckSkip)
            {
                // Executing the Next command from code moves the wizard past this step with the
                // default selection already applied.
                WizardVm.NextButton.Command.Execute(null);
            }
        }

        /// <summary>
        /// This is the opening step, so Back and Finish are hidden and only Next and Cancel are
        /// shown. The method is reapplied after the step list is rebuilt.
        /// </summary>
        private void SetWizardButtons()
        {
            WizardVm.BackButton.IsVisible = false;
            WizardVm.NextButton.IsVisible = true;
            WizardVm.CancelButton.IsVisible = true;
            WizardVm.FinishButton.IsVisible = false;
        }

    }
}
