/*
 * View for one TreeProdComponent row in the product tree: it shows the name with its font weight
 * and a checkbox. The view model is stored in a dependency property, so WPF templates can assign
 * it, and the view exposes it through IViewFor so ReactiveUI can bind. The checkbox state is bound
 * both ways, and clicking it also runs the row's command.
 */
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using ReactiveUI;

namespace Diag.Collect.Win.Ui.Wizards.Scan.SelectProduct
{
    public partial class SelectProductTree : UserControl, IViewFor<TreeProdComponent>
    {
        /// <summary>
        /// The dependency property that backs ViewModel. Its default is null until a template or
        /// caller assigns a row.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(
            "ViewModel", typeof(TreeProdComponent), typeof(SelectProductTree), new PropertyMetadata(default(TreeProdComponent)));

        /// <summary>
        /// Non-generic IViewFor access casts to TreeProdComponent. A null value passes through,
        /// while an object of another type throws InvalidCastException.
        /// </summary>
        object IViewFor.ViewModel { get => ViewModel; set => ViewModel = (TreeProdComponent)value; }

        public TreeProdComponent ViewModel { get => (TreeProdComponent)GetValue(ViewModelProperty); 
            set => SetValue(ViewModelProperty, value); }

        public SelectProductTree()
        {
            InitializeComponent();

            this.WhenActivated(
                (CompositeDisposable disposables) =>
                {
                    this.OneWayBind(ViewModel,
                            vm => vm.TreeName,
                            v => v.name.Text)
                        .DisposeWith(disposables);
                    this.OneWayBind(ViewModel,
                            vm => vm.FontWeight,
                            v => v.name.FontWeight)
                        .DisposeWith(disposables);

                    // IsChecked is tri-state (null, true, false) since the ViewModel property is Nullable<bool>
                    this.Bind(ViewModel,
                            vm => vm.IsChecked,
                            v => v.checkBox.IsChecked)
                        .DisposeWith(disposables);

                    // The checkbox command runs on click, in addition to the two-way IsChecked
                    // binding updating the view model.
                    this.OneWayBind(ViewModel,
                            vm => vm.CheckBoxClickCommand,
                            v => v.checkBox.Command)
                        .DisposeWith(disposables);
                });
        }
    }
}
