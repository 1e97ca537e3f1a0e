// Stand-in for ReactiveUI.AutoDataTemplateBindingHook of the ReactiveUI.Wpf package: when a
// binding fills an ItemsControl's ItemsSource and the control has no item template, each item is
// shown through a ViewModelViewHost (so the view registered for the item's type is used).
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ReactiveUI
{
    public class AutoDataTemplateBindingHook : IPropertyBindingHook
    {
        private static readonly Lazy<DataTemplate> DefaultItemTemplate = new(() =>
        {
            var host = new FrameworkElementFactory(typeof(ViewModelViewHost));
            host.SetBinding(ViewModelViewHost.ViewModelProperty, new Binding());
            host.SetValue(Control.HorizontalContentAlignmentProperty, HorizontalAlignment.Stretch);
            host.SetValue(Control.VerticalContentAlignmentProperty, VerticalAlignment.Stretch);
            var template = new DataTemplate { VisualTree = host };
            template.Seal();
            return template;
        });

        public bool ExecuteHook(object source, object target,
            Func<IObservedChange<object, object>[]> getCurrentViewModelProperties,
            Func<IObservedChange<object, object>[]> getCurrentViewProperties,
            BindingDirection direction)
        {
            var viewProperties = getCurrentViewProperties();
            var last = viewProperties.LastOrDefault();
            if (last?.Sender is not ItemsControl itemsControl)
                return true;

            if (last.GetPropertyName() != nameof(ItemsControl.ItemsSource))
                return true;

            if (itemsControl.ItemTemplate != null || itemsControl.ItemTemplateSelector != null
                || !string.IsNullOrEmpty(itemsControl.DisplayMemberPath))
                return true;

            itemsControl.ItemTemplate = DefaultItemTemplate.Value;
            return true;
        }
    }
}
