// Stand-in for the ReactiveUI.Events.WPF package (not served here): the Events() extension for
// Selector (ListBox, ListView …) with the SelectionChanged event as an observable.
using System;
using System.Reactive.Linq;
using System.Windows.Controls;

namespace System.Windows.Controls.Primitives
{
    public static class EventExtensions
    {
        public static RxSelectorEvents Events(this Selector item) => new RxSelectorEvents(item);
    }

    public class RxSelectorEvents
    {
        private readonly Selector _data;

        public RxSelectorEvents(Selector data)
        {
            _data = data;
        }

        public IObservable<SelectionChangedEventArgs> SelectionChanged =>
            Observable.FromEvent<SelectionChangedEventHandler, SelectionChangedEventArgs>(
                h => (_, e) => h(e), h => _data.SelectionChanged += h, h => _data.SelectionChanged -= h);
    }
}
