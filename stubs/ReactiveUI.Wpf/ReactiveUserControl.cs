// Stand-in for ReactiveUI.ReactiveUserControl<TViewModel> of the ReactiveUI.Wpf package:
// a plain UserControl that is an IViewFor<TViewModel> with ViewModel as a dependency property.
using System.Windows;
using System.Windows.Controls;

namespace ReactiveUI
{
    /// <summary>
    /// Non-generic base, so that XAML property elements such as
    /// &lt;rxui:ReactiveUserControl.Resources&gt; name a type the XAML compiler can find.
    /// </summary>
    public class ReactiveUserControl : UserControl
    {
    }

    public class ReactiveUserControl<TViewModel> : ReactiveUserControl, IViewFor<TViewModel>
        where TViewModel : class
    {
        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(
            nameof(ViewModel), typeof(TViewModel), typeof(ReactiveUserControl<TViewModel>),
            new PropertyMetadata(null));

        public TViewModel ViewModel
        {
            get => (TViewModel)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (TViewModel)value;
        }
    }
}
