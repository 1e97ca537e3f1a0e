/*
 * Wizard shell view: on activation it binds the step list, the current step's page view model into
 * the content host, and the button list, releasing all three bindings on deactivation.
 */
using System.Reactive.Disposables;

using ReactiveUI;

namespace Diag.Collect.Win.Ui.Wizards
{

	public partial class Wizard : ReactiveUserControl<WizardVm>
	{
		public Wizard()
		{
			InitializeComponent();

			this.WhenActivated(disposables =>
			{
				this.OneWayBind(ViewModel,
						vm => vm.WizStepsItemSource,
						v => v.steps.ItemsSource)
					.DisposeWith(disposables);
				this.OneWayBind(ViewModel,
						vm => vm.WizStep.WizardViewModel,
						v => v.viewModel.ViewModel)
					.DisposeWith(disposables);
				this.OneWayBind(ViewModel,
						vm => vm.Buttons,
						v => v.buttons.ItemsSource)
					.DisposeWith(disposables);
			});
		}
	}
}
