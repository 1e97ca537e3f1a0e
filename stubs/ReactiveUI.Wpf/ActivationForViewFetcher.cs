// Stand-in for ReactiveUI.ActivationForViewFetcher of the ReactiveUI.Wpf package: tells
// WhenActivated when a WPF view is active (Loaded) and when not (Unloaded, or a Window Closed).
using System;
using System.Reactive.Linq;
using System.Windows;

namespace ReactiveUI
{
    /// <summary>
    /// Unlike ReactiveUI, which also merges IsHitTestVisibleChanged into activation, this stub
    /// follows only Loaded, Unloaded and a Window's Closed, so hit-test visibility never changes
    /// activation here.
    /// </summary>
    public class ActivationForViewFetcher : IActivationForViewFetcher
    {
        public int GetAffinityForView(Type view) =>
            typeof(FrameworkElement).IsAssignableFrom(view) ? 10 : 0;

        public IObservable<bool> GetActivationForView(IActivatableView view)
        {
            if (view is not FrameworkElement fe)
                return Observable.Empty<bool>();

            var loaded = Observable.FromEvent<RoutedEventHandler, bool>(
                h => (_, _) => h(true), h => fe.Loaded += h, h => fe.Loaded -= h);
            var unloaded = Observable.FromEvent<RoutedEventHandler, bool>(
                h => (_, _) => h(false), h => fe.Unloaded += h, h => fe.Unloaded -= h);
            var changes = loaded.Merge(unloaded);

            if (fe is Window window)
            {
                var closed = Observable.FromEvent<EventHandler, bool>(
                    h => (_, _) => h(false), h => window.Closed += h, h => window.Closed -= h);
                changes = changes.Merge(closed);
            }

            return Observable.Defer(() => Observable.Return(fe.IsLoaded))
                .Concat(changes)
                .DistinctUntilChanged();
        }
    }
}
