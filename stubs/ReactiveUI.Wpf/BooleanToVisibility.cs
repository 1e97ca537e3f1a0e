// Stand-in for BooleanToVisibilityHint and BooleanToVisibilityTypeConverter of the ReactiveUI.Wpf
// package: converts bool <-> Visibility in bindings (Inverse flips it; false gives Collapsed).
using System;
using System.Windows;

namespace ReactiveUI
{
    /// <summary>
    /// Unlike ReactiveUI, which also has a UseHidden flag, this stub defines only None and Inverse,
    /// so false always converts to Collapsed and never to Hidden.
    /// </summary>
    [Flags]
    public enum BooleanToVisibilityHint
    {
        None = 0,
        Inverse = 1 << 1,
    }

    public class BooleanToVisibilityTypeConverter : IBindingTypeConverter
    {
        public int GetAffinityForObjects(Type fromType, Type toType)
        {
            if (fromType == typeof(bool) && toType == typeof(Visibility))
                return 10;
            if (fromType == typeof(Visibility) && toType == typeof(bool))
                return 10;
            return 0;
        }

        public bool TryConvert(object from, Type toType, object conversionHint, out object result)
        {
            var inverse = conversionHint is BooleanToVisibilityHint hint && hint.HasFlag(BooleanToVisibilityHint.Inverse);

            if (toType == typeof(Visibility) && from is bool b)
            {
                result = b != inverse ? Visibility.Visible : Visibility.Collapsed;
                return true;
            }

            if (toType == typeof(bool) && from is Visibility v)
            {
                result = (v == Visibility.Visible) != inverse;
                return true;
            }

            result = null;
            return false;
        }
    }
}
