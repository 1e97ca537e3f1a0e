// Stand-in for ReactiveUI.RoutedViewHost of the ReactiveUI.Wpf package: a ContentControl showing
// the view for the current view model of Router (a ReactiveUI RoutingState).
using System;
using System.Windows;
using System.Windows.Controls;

namespace ReactiveUI
{
    public class RoutedViewHost : ContentControl
    {
        public static readonly DependencyProperty RouterProperty = DependencyProperty.Register(
            nameof(Router), typeof(RoutingState), typeof(RoutedViewHost),
            new PropertyMetadata(null, (d, e) => ((RoutedViewHost)d).OnRouterChanged((RoutingState)e.NewValue)));

        private IDisposable _current;

        public RoutingState Router
        {
            get => (RoutingState)GetValue(RouterProperty);
            set => SetValue(RouterProperty, value);
        }

        private void OnRouterChanged(RoutingState router)
        {
            _current?.Dispose();
            _current = null;
            Content = null;
            if (router == null)
                return;

            _current = router.CurrentViewModel.Subscribe(vm =>
                Dispatcher.Invoke(() => Content = ViewHostHelper.CreateView(vm)));
        }
    }
}
