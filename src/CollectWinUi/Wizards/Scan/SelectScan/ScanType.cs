/*
 * Models one scan option: a title, the wizard steps it runs, and reactive checked and enabled
 * flags for binding.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Diag.Collect.Win.Ui.Wizards.Scan.SelectScan
{
	public class ScanType : ReactiveObject
	{
		public ScanType(string title, List<WizStep> wizSteps)
		{
			Title = title;
			WizSteps = wizSteps;
			// A null or empty step list leaves IsEnabled at its default of false.
			if ((WizSteps?.Count ?? 0) > 0)
			{
				IsEnabled = true;
			}
		}

		public List<WizStep> WizSteps { get; }

		public string Title { get; set; }
		[ExcludeFromCodeCoverage]
		[Reactive]
		public bool IsChecked { get; set; }
		[Reactive]
		public bool IsEnabled { get; set; }
	}
}
