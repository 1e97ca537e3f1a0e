/*
 * Drives a wizard whose steps and buttons sit in source lists mirrored on the main thread into the
 * collections the view binds, with steps numbered from 1. Next and Cancel record which was
 * pressed, then forward to the current step; when that page sets IsDone, the watcher either shows
 * the main window or advances.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DynamicData;
using DynamicData.Binding;
using Diag.Ui;
using ReactiveUI;
using ObservableExtensions = System.ObservableExtensions;
using RxApp = ReactiveUI.RxApp;

namespace Diag.Collect.Win.Ui.Wizards
{
	public class WizardVm : ViewModel
	{
		public IObservableCollection<WizButton> Buttons { get; }
		public WizStep WizStep { get => _wizStep;
			set => this.RaiseAndSetIfChanged(ref _wizStep, value); }

		public WizButton BackButton { get { return WizUiButtons.Current.Back; } }

		public WizButton NextButton { get { return WizUiButtons.Current.Next; } }

		public WizButton CancelButton { get { return WizUiButtons.Current.Cancel; } }

		public WizButton FinishButton { get { return WizUiButtons.Current.Finish; } }

		public SourceList<WizButton> WizButtons { get => _wizButtons;
			set => this.RaiseAndSetIfChanged(ref _wizButtons, value); }

		public IObservableCollection<WizStep> WizStepsItemSource { get; }

		public SourceList<WizStep> WizSteps { get => _wizSteps;
			set => this.RaiseAndSetIfChanged(ref _wizSteps, value); }

		public WizardVm()
		{
			this.Buttons = new ObservableCollectionExtended<WizButton>();
			this.WizButtons = new SourceList<WizButton>();

			this.WizStepsItemSource = new ObservableCollectionExtended<WizStep>();
			this.WizSteps = new SourceList<WizStep>();

		}

		protected override void OnActivated(CompositeDisposable disposables)
		{
			//Setup the wizard buttons once
			if (WizButtons.Count == 0)
			{
				// This adding order fixes the order of the mirrored Buttons collection the view
				// lists.
				WizButtons.Add(BackButton);
				WizButtons.Add(NextButton);
				WizButtons.Add(CancelButton);
				WizButtons.Add(FinishButton);
			}

			// Subscribed on each activation; with the initial value included and false filtered
			// out, it fires whenever the current page's IsDone is true.
			ObservableExtensions.Subscribe(
					this.WhenPropertyChanged(p => p.WizStep.WizardViewModel.IsDone, true)
						.ObserveOn(RxApp.MainThreadScheduler)
						.Where(p => p.Value),
					p =>
					{
						if (_isDoneCancelButton)
						{
							MainWindow.Current.ShowMainWindow();
						}
						else
						{
							// Runs the leaving page's hook, which first resets its IsDone to
							// false.
							WizStep.OnNextButton();
							WizStep.IsSelected = false;

							NextButton.IsEnabled = false;
							NextButton.IsVisible = false;

							// Ordinals are 1-based, so the index equal to the current ordinal is
							// the next step: leaving ordinal 2 (index 1) selects index 2, ordinal
							// 3.
							WizStep = WizSteps.Items.ElementAt(WizStep.Ordinal);
							WizStep.IsSelected = true;
						}
					})
				.DisposeWith(disposables);

			// The flag is set before forwarding because the IsDone watcher runs later on the main
			// thread and reads it to choose closing over advancing.
			CancelButton.Command = ReactiveCommand.Create(() =>
			{
				_isDoneCancelButton = true;
				this.WizStep.OnCancelButtonPressed();
			}).DisposeWith(disposables);

			NextButton.Command = ReactiveCommand.Create(() =>
			{
				_isDoneCancelButton = false;
				this.WizStep.OnNextButtonPressed();
			}).DisposeWith(disposables);

			BackButton.Command = ReactiveCommand.Create(() =>
			{
				WizStep.IsSelected = false;
				// The previous step sits at ordinal minus 2: from ordinal 3 (index 2) this selects
				// index 1, ordinal 2.
				WizStep = WizSteps.Items.ElementAt(WizStep.Ordinal - 2);
				WizStep.IsSelected = true;
			}).DisposeWith(disposables);

			if (this.WizStep == null)
			{
				// Only when no step is current does the wizard start at the first one and mark it
				// selected.
				this.WizStep = WizSteps.Items.ElementAt(0);
				if (this.WizStep != null)
				{
					this.WizStep.IsSelected = true;
				}
			}

			DisableBackButtonIfFirstStep(disposables);

			// Everything below runs on the first activation only, while the watchers and commands
			// above are rebuilt each time.
			if (HasBeenActivated)
			{
				return;
			}

			//Transfer changes from wizardSteps to itemsource.
			this.WizSteps.Connect()
				.ObserveOn(RxApp.MainThreadScheduler)
				.AutoRefresh()
				.Bind(this.WizStepsItemSource)
				.Subscribe(p => { })
				.DisposeWith(disposables);

			ObserveButtons(disposables);
			SetStepOrdinal(disposables);

		}

		private void ObserveButtons(CompositeDisposable disposable)
		{
			this.WizButtons.Connect()
				.ObserveOn(RxApp.MainThreadScheduler)
				.Bind(this.Buttons)
				.Subscribe(p =>
				{
					foreach (var button in Buttons)
					{
						var label = button.Label;
					}
				}).DisposeWith(disposable);
		}

		private void SetStepOrdinal(CompositeDisposable disposable)
		{
			// Any list change, or any step property change via AutoRefresh, renumbers every step
			// in list order, so three steps get 1, 2 and 3.
			this.WizSteps.Connect()
				.AutoRefresh()
				.ObserveOn(RxApp.MainThreadScheduler)
				.Subscribe(x =>
				{
					var i = 1;
					foreach (var step in this.WizSteps.Items)
					{
						step.Ordinal = i++;
					}
				}).DisposeWith(disposable);
		}

		private void DisableBackButtonIfFirstStep(CompositeDisposable disposable)
		{
			// Fires when a step becomes selected; if the current step is first, Back is hidden.
			this.WizSteps.Connect().
				WhenValueChanged(p => p.IsSelected, true)
				.Where(p => p)
				.ObserveOn(RxApp.MainThreadScheduler)
				.Subscribe(x =>
				{
					if (this.WizStep.Ordinal == 1)
					{
						BackButton.IsVisible = false;
					}
				}).DisposeWith(disposable);
		}
		// A page whose cancel prompt is declined clears it, so its later IsDone is not read as a cancel.
		internal bool _isDoneCancelButton;

		private SourceList<WizButton> _wizButtons;
		private SourceList<WizStep> _wizSteps;
		private WizStep _wizStep;
	}
}
