/*
 * Creates one shared set of Back, Next, Cancel and Finish buttons, which wizard view models read
 * through Current.
 */
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ReactiveUI.Fody.Helpers;
using Diag.Ui;
using Diag.Collect.Win.Ui.Wizards;

namespace Diag.Collect.Win.Ui.Wizards
{
	public class WizUiButtons
	{
		public WizButton Back { get; }

		public static WizUiButtons Current { get; } = new WizUiButtons();
		public WizButton Next { get; }

		public WizButton Cancel { get; }

		public WizButton Finish { get; }

		private WizUiButtons()
		{
			Back = new WizButton(WizButton.ButtonName.Back, "Back");
			Next = new WizButton(WizButton.ButtonName.Next, "Next");
			var isAuto = Diag.Properties.Current.CmdLine?.IsRunningInAutoMode();
			// Cancel reads Exit only when command-line auto mode reports true; a missing command
			// line gives null and falls back to Cancel.
			Cancel = new WizButton(WizButton.ButtonName.Cancel,
				isAuto.GetValueOrDefault() && isAuto.HasValue ? "Exit" : "Cancel") {IsVisible = true};
			Finish = new WizButton(WizButton.ButtonName.Finish, "Finish");
		}
	}
}
