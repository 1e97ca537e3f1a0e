/*
 * View-model with no members, giving the Spinner control its ViewModel type.
 */
using Diag.Ui;

namespace Seltabex.Ui.CustomControls
{
	public class SpinnerVm : ViewModel
	{
		public SpinnerVm() { }
	}
}
