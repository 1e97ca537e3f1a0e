/*
 * Wizard step view-model titled "Wolken" that adds nothing beyond the WizardViewModel base.
 */
using ReactiveUI;

namespace Diag.Collect.Win.Ui.Wizards.SaveWizard.SaveWolken
{
    public class SaveWolkenVm : WizardViewModel
    {
        public const string StepTitleId = "Wolken";

        public SaveWolkenVm(WizardVm wizardVm) : base(wizardVm)
        {
        }
    }
}
