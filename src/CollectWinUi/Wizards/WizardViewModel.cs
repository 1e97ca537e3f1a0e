/*
 * Base for wizard page view models: a page signals it is finished by setting IsDone, which the
 * wizard watches, and Next and Cancel presses set it by default.
 */
using ReactiveUI;
using Diag.Ui;

namespace Diag.Collect.Win.Ui.Wizards
{
	public abstract class WizardViewModel : ViewModel
	{
		private bool _isDone;

		public bool IsDone
		{
			get { return _isDone; }
			set { this.RaiseAndSetIfChanged(ref _isDone, value); }
		}

		protected WizardVm WizardVm { get; }

		protected WizardViewModel(WizardVm wizardVm)
		{
			this.WizardVm = wizardVm;
		}

		public virtual void OnNextButton()
		{
		}

		public virtual void OnNextButtonPressed()
		{
			this.IsDone = true;
		}

		public virtual void OnCancelButtonPressed()
		{
			this.IsDone = true;
		}
	}
}
