using System;
using System.Linq;
using System.Reflection;

namespace Diag.Lib
{
    /// <summary>
    /// Copies property values by name between objects of different types, for Properties&lt;T&gt;
    /// and Properties&lt;S, D&gt;.
    /// </summary>
    public static class Properties
    {
        /// <summary>
        /// Copies each of the given properties that both objects have, by name.
        /// </summary>
        public static void Copy(PropertyInfo[] properties, object sourceObject, object destObject)
        {
            Copy(properties, properties, sourceObject, destObject);
        }

        /// <summary>
        /// Copies each source property whose name is also among the dest properties. The objects
        /// need not be of the listed types: their own properties of those names are read and set.
        /// Values are converted where the types differ (e.g. int to long); a property missing,
        /// read-only or not convertible on one side is skipped.
        /// </summary>
        public static void Copy(PropertyInfo[] sourceProperties, PropertyInfo[] destProperties, object sourceObject, object destObject)
        {
            var sourceType = sourceObject.GetType();
            var destType = destObject.GetType();
            foreach (var property in sourceProperties)
            {
                if (!destProperties.Any(p => p.Name == property.Name))
                    continue;

                var from = sourceType.GetProperty(property.Name);
                var to = destType.GetProperty(property.Name);
                if (from == null || !from.CanRead || to == null || !to.CanWrite)
                    continue;

                var value = from.GetValue(sourceObject);
                if (!TryConvert(value, to.PropertyType, out var converted))
                    continue;
                to.SetValue(destObject, converted);
            }
        }

        private static bool TryConvert(object value, Type type, out object converted)
        {
            converted = value;
            if (value == null || type.IsInstanceOfType(value))
                return true;

            var target = Nullable.GetUnderlyingType(type) ?? type;
            try
            {
                if (target == typeof(string))
                    converted = value.ToString();
                else if (target.IsEnum)
                    converted = value is string s ? Enum.Parse(target, s) : Enum.ToObject(target, value);
                else
                    converted = Convert.ChangeType(value, target);
                return true;
            }
            catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException || e is ArgumentException)
            {
                return false;
            }
        }
    }
}
