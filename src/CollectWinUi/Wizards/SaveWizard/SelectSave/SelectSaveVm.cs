/*
 * Lets the user choose between a cloud support case option and saving locally, and rewrites the
 * wizard's later steps to match that choice. Two reactive flags back the radio buttons. On each
 * activation, subscriptions keep at most one flag set and call UpdateWizardSteps whenever a flag
 * turns true. UpdateWizardSteps swaps the "Wolken" step for the "Customer Information" and "Saving
 * File" pair, or the reverse, in the shared WizardVm step list. Steps are found by title, so the
 * title strings here must match those used when the steps are created.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI.Fody.Helpers;
using Diag.Collect.Win.Ui.Wizards.SaveWizard.SaveWolken;
using Diag.Collect.Win.Ui.Wizards.SaveWizard.SaveCustomer;
using Diag.Collect.Win.Ui.Wizards.SaveWizard.Saving;

namespace Diag.Collect.Win.Ui.Wizards.SaveWizard.SelectSave
{
    public class SelectSaveVm : WizardViewModel
    {
        private UserData _userData;
        private IZipCompress _winZip;
        public const string StepTitleId = "Select Save Type";

        [Reactive]
        public bool IsWolkenSelected { get; set; }

        [Reactive]
        public string WolkenTitle { get; set; }

        [Reactive]
        public string WolkenText { get; set; }

        [Reactive]
        public bool IsSaveSelected { get; set; }

        [Reactive]
        public string SaveTitle { get; set; }

        [Reactive]
        public string SaveText { get; set; }

        /// <summary>
        /// The display texts are fixed here, and winZip is kept so that a rebuilt "Saving File"
        /// step can be given the same compressor.
        /// </summary>
        public SelectSaveVm(WizardVm wizardVm, UserData userData, IZipCompress winZip) : base(wizardVm)
        {
            WolkenTitle = "Open or Update a Support Case";
            WolkenText = "Open, track and update your case";

            SaveTitle = "Save Locally";
            SaveText = "Save the diagnostic file to the local drive";

            _userData = userData;
            _winZip = winZip;
        }

        protected override void OnActivated(CompositeDisposable disposables)
        {
            // This flag is set before the subscriptions exist. WhenValueChanged emits the current
            // value on subscribe, so the save-local handler below runs at once and makes sure the
            // local-save steps are present.
            IsSaveSelected = true;
            // Only forward navigation and cancel are offered on this first choice step.
            this.WizardVm.BackButton.IsVisible = false;
            this.WizardVm.NextButton.IsVisible = true;
            this.WizardVm.CancelButton.IsVisible = true;
            // Only transitions to true are acted on. The handler's own reset of the other flag
            // produces a false value that the other subscription filters out, so the two handlers
            // do not trigger each other endlessly.
            this.WhenValueChanged(p => p.IsWolkenSelected)
                                  .Where(p => p)
                                  .Subscribe(p => 
                                  {
                                      this.IsSaveSelected = false;
                                      UpdateWizardSteps();
                                  })
                                  .DisposeWith(disposables);

            this.WhenValueChanged(p => p.IsSaveSelected)
                                  .Where(p => p)
                                  .Subscribe(p => 
                                  {
                                      this.IsWolkenSelected = false;
                                      UpdateWizardSteps();
                                  })
                                  .DisposeWith(disposables);
        }

        /// <summary>
        /// Both branches are idempotent: if the target steps already exist, nothing changes, so
        /// repeated selection of the same option does not stack duplicate steps.
        /// </summary>
        private void UpdateWizardSteps()
        {
            if(this.IsWolkenSelected)
            {
                var wolkStep = this.WizardVm.WizSteps.Items.FirstOrDefault(p => p.StepTitle == "Wolken");
                if(null != wolkStep)
                {
                    return; // current step already wolken
                }

                // The local-save pair is taken out before the cloud step is appended, so only one
                // path's steps sit in the list at a time.
                Remove("Saving File", "Customer Information");
                this.WizardVm.WizSteps.AddRange(new[]
                {
                    new WizStep("Wolken", new SaveWolkenVm(this.WizardVm)),
                });
            }
            else
            {
                var saveCustStep = this.WizardVm.WizSteps.Items.FirstOrDefault(p => p.StepTitle == "Customer Information");
                if(null != saveCustStep)
                {
                    return; // current step already save local
                }

                Remove("Wolken");
                // A fresh customer view model is created and shared with the new SavingVm, in the
                // same way CreateWizardVm pairs them.
                var saveCustomerVm = new SaveCustomerVm(this.WizardVm);
                this.WizardVm.WizSteps.AddRange(new[]
                {
                    new WizStep("Customer Information", saveCustomerVm),
                    new WizStep("Saving File", new SavingVm(this.WizardVm, saveCustomerVm, _winZip))
                });
            }
        }

        /// <summary>
        /// Each title is looked up by its StepTitle, and titles not present in the list are
        /// skipped. Removal uses the step's Ordinal minus one as the list index.
        /// </summary>
        private void Remove(params string[] stepTitleIds)
        {
            foreach (var stepTitleId in stepTitleIds)
            {
                var removeThis = this.WizardVm.WizSteps.Items.FirstOrDefault(p => p.StepTitle == stepTitleId);
                if(null != removeThis)
                {
                    this.WizardVm.WizSteps.RemoveAt(removeThis.Ordinal-1);
                }
            }
        }
    }
}
