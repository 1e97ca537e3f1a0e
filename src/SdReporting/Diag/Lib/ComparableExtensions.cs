// Missing piece: clamps a value into a range (SdConvert's percentage formatting calls it).
namespace Diag.Lib
{
    public static class ComparableExtensions
    {
        /// <summary>
        /// min when value is below it, max when above it, else value.
        /// </summary>
        public static T Constrain<T>(this T value, T min, T max) where T : IComparable<T>
        {
            if (value.CompareTo(min) < 0)
                return min;
            if (value.CompareTo(max) > 0)
                return max;
            return value;
        }
    }
}
