/*
 * Builds the save wizard's view model and fills it with two steps in order: customer information,
 * then file saving.
 */
using DynamicData;
using Diag.Collect.Win.Ui.Wizards.SaveWizard.Saving;
using Diag.Collect.Win.Ui.Wizards.SaveWizard.SaveCustomer;

namespace Diag.Collect.Win.Ui.Wizards.SaveWizard
{
    public class SaveWizard
    {
        public static WizardVm CreateWizardVm(UserData userData, IZipCompress winZip)
        {
            var wizardVm = new WizardVm();
            // This view model is kept in a variable so that one instance backs the first step and
            // is also handed to SavingVm, letting the saving step read what the customer step
            // gathered.
            var saveCustomerVm = new SaveCustomerVm(wizardVm);
            wizardVm.WizSteps.AddRange(new[]
                                        {
                                            new WizStep("Customer Information", saveCustomerVm),
                                            new WizStep("Saving File", new SavingVm(wizardVm, saveCustomerVm, winZip))
                                        });

            return wizardVm;
        }
    }
}
