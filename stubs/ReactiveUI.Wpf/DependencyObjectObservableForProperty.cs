// Stand-in for ReactiveUI.DependencyObjectObservableForProperty of the ReactiveUI.Wpf package:
// lets WhenAnyValue/Bind observe dependency properties of WPF objects (e.g. ComboBox.SelectedItem).
using System;
using System.ComponentModel;
using Expression = System.Linq.Expressions.Expression;
using System.Reactive.Linq;
using System.Reflection;
using System.Windows;

namespace ReactiveUI
{
    public class DependencyObjectObservableForProperty : ICreatesObservableForProperty
    {
        public int GetAffinityForObject(Type type, string propertyName, bool beforeChanged = false)
        {
            if (beforeChanged || !typeof(DependencyObject).IsAssignableFrom(type))
                return 0;
            return FindDependencyProperty(type, propertyName) != null ? 4 : 0;
        }

        public IObservable<IObservedChange<object, object>> GetNotificationForProperty(
            object sender, Expression expression, string propertyName, bool beforeChanged = false,
            bool suppressWarnings = false)
        {
            var type = sender.GetType();
            var dp = FindDependencyProperty(type, propertyName)
                     ?? throw new ArgumentException($"{type.FullName}.{propertyName} is not a dependency property");
            var descriptor = DependencyPropertyDescriptor.FromProperty(dp, type);

            return Observable.Create<IObservedChange<object, object>>(observer =>
            {
                EventHandler handler = (_, _) =>
                    observer.OnNext(new ObservedChange<object, object>(sender, expression, default));
                descriptor.AddValueChanged(sender, handler);
                return () => descriptor.RemoveValueChanged(sender, handler);
            });
        }

        private static DependencyProperty FindDependencyProperty(Type type, string propertyName)
        {
            var field = type.GetField(propertyName + "Property",
                BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
            return field?.GetValue(null) as DependencyProperty;
        }
    }
}
