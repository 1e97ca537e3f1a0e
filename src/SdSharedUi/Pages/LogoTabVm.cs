/*
 * Logo tab view model that adds nothing to the TabViewModel base.
 */
namespace Diag.Ui.Pages;

public class LogoTabVm : TabViewModel
{
	public LogoTabVm() { }
}
