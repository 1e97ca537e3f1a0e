namespace Diag.Collect.Win.Ui.Wizards.ForSupportWizard
{
    /// <summary>
    /// A wizard step that reads or fills the state shared by the scan steps.
    /// </summary>
    public interface IForSupportWizardDto
    {
        ForSupportWizardDto ForSupportWizardDto { get; set; }
    }
}
