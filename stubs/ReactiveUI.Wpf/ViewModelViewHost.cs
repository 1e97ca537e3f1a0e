// Stand-in for ReactiveUI.ViewModelViewHost of the ReactiveUI.Wpf package: a ContentControl that
// shows the view ViewLocator.Current resolves for ViewModel (the view model itself when none is found).
using System.Windows;
using System.Windows.Controls;

namespace ReactiveUI
{
    public class ViewModelViewHost : ContentControl, IViewFor
    {
        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(
            nameof(ViewModel), typeof(object), typeof(ViewModelViewHost),
            new PropertyMetadata(null, (d, e) => ((ViewModelViewHost)d).ShowView(e.NewValue)));

        public object ViewModel
        {
            get => GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        private void ShowView(object viewModel)
        {
            Content = ViewHostHelper.CreateView(viewModel);
        }
    }

    internal static class ViewHostHelper
    {
        /// <summary>
        /// The view registered for the view model, with its ViewModel set; null for null.
        /// </summary>
        public static object CreateView(object viewModel)
        {
            if (viewModel == null)
                return null;

            var view = ViewLocator.Current.ResolveView(viewModel);
            if (view == null)
                return viewModel;

            view.ViewModel = viewModel;
            return view;
        }
    }
}
