/*
 * WPF view for a single fact-check node: once activated, it shows the view model's Status and Fact
 * one-way in two text blocks.
 */
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using ReactiveUI;

namespace Diag.Ui.CustomControls
{
    /// <summary>
    /// Interaction logic for FactCheck.xaml
    /// </summary>
    public partial class FactCheck : UserControl, IViewFor<SdFactCheckUi>
    {
        public FactCheck()
        {
            InitializeComponent();
            this.WhenActivated(disposables =>
            {
                this.OneWayBind(ViewModel,
                        vm => vm.Status,
                        v => v.statusTextBlock.Text);

                this.OneWayBind(ViewModel,
                    vm => vm.Fact,
                    v => v.factTextBlock.Text);
            });
        }

        // The ViewModel for this View
        object IViewFor.ViewModel
        {
            get => ViewModel;
            // Assigning through the non-generic interface casts with as, so an object of any other
            // type sets ViewModel to null.
            set => ViewModel = value as SdFactCheckUi;
        }
        public SdFactCheckUi ViewModel { get; set; }
    }
}
