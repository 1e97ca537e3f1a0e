/*
 * Runs the wizard's product detection step. The view model hides Back and Next, waits for the
 * detection service to report completion, loads the shared wizard data and then moves to the next
 * step by itself. The completion handler sets IsDetectionDone, and a subscription on that flag
 * runs the Next command on the UI thread. The view binds nothing and only hosts the activation
 * hook.
 */
using System;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Reactive.Linq;
using Diag.Collect.Services;
using Diag.Collect.Win.Ui.Wizards.ForSupportWizard;
using Diag.Collect.Win.Ui.Wizards.Scan.Collect;
using Diag.Lib;
using Diag.Ui.CustomControls;
using Diag;

namespace Diag.Collect.Win.Ui.Wizards.Scan.DetectProducts
{
    /// <summary> Interaction logic for DetectProducts.xaml </summary>
    public partial class DetectProducts : ReactiveUserControl<DetectProductsVm>
    {
        /// <summary> Constructor </summary>
        public DetectProducts()
        {
            InitializeComponent();
            this.WhenActivated((Action<IDisposable> disposables) =>
            {
            } );
        }
    }
                    

    /// <summary> Interaction logic for DetectProducts.xaml </summary>
    public class DetectProductsVm : WizardViewModel, IForSupportWizardDto
    {
        public const string StepTitleId = "Detect Products";
        /// <summary> DTO shared with wizard </summary>
        public ForSupportWizardDto ForSupportWizardDto { get; set; }

        /// <summary> Indicate that the product is detected </summary>
        [Reactive] public bool IsDetectionDone { get; set; }
        
        /// <summary> Constructor </summary>
        public DetectProductsVm(WizardVm wizardVm, ForSupportWizardDto forSupportWizardDto) : base(wizardVm)
        {
            ForSupportWizardDto = forSupportWizardDto;
        }

        /// <inheritdoc />
        protected override void OnActivated(CompositeDisposable disposables)
        {
            WizardVm.BackButton.IsVisible = false;
            WizardVm.NextButton.IsVisible = false;
            WizardVm.CancelButton.IsVisible = true;
            // The handler detaches itself the first time it runs, so each subscription handles
            // only one completion.
            DetectService.Current.DetectionCompleted.Subscribe(DetectionCompleted);
            //trigger signal to start collection and go to next window
            this.WhenAnyValue(p => p.IsDetectionDone)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(p =>
                {
                    // WhenAnyValue also emits the current value as soon as it is subscribed,
                    // normally false, so this guard lets only a true flag advance the wizard.
                    if (!p) return;
                    // The Next button is hidden, but its command still runs, so the step moves on
                    // without user input.
                    WizardVm.NextButton.Command.Execute(null);
                }).DisposeWith(disposables);
        }

        private void DetectionCompleted(object sender, EventArgs eventargs)
        {
            LogFile.Current.Write("Received DetectionCompleted");
            DetectService.Current.DetectionCompleted.Unsubscribe(DetectionCompleted);
            // The data is loaded before the flag is set, so the shared DTO is already filled when
            // the Next command moves to the following step.
            ForSupportWizardDto.Load(); //load collect boxes
            IsDetectionDone = true;
        }
    }
}
