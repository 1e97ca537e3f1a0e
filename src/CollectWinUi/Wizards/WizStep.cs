/*
 * Wraps one wizard page: its title, selection flag, 1-based ordinal and page view model,
 * forwarding Next and Cancel presses to that page view model.
 */
using System.Diagnostics.CodeAnalysis;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Diag.Collect.Win.Ui.Wizards;

namespace Diag.Collect.Win.Ui.Wizards
{
	public class WizStep : ReactiveObject
	{
		public WizStep(string stepTitleId, WizardViewModel wizardViewModel)
		{
			this.StepTitle = stepTitleId;
			this.WizardViewModel = wizardViewModel;
		}

		public void OnCancelButtonPressed()
		{
			this.WizardViewModel.OnCancelButtonPressed();
		}

		public void OnNextButtonPressed()
		{
			this.WizardViewModel.OnNextButtonPressed();
		}

		public void OnNextButton()
		{
			// Clearing IsDone first lets the page's next true raise a change again, because
			// RaiseAndSetIfChanged notifies only when the value differs.
			this.WizardViewModel.IsDone = false;
			this.WizardViewModel.OnNextButton();
		}

		[ExcludeFromCodeCoverage]
		[Reactive]
		public bool IsSelected { get; set; }

		[ExcludeFromCodeCoverage]
		[Reactive]
		public string StepTitle { get; set; }

		[ExcludeFromCodeCoverage]
		[Reactive]
		public int Ordinal { get; set; }

		[ExcludeFromCodeCoverage]
		[Reactive]
		public WizardViewModel WizardViewModel { get; set; }
	}
}
