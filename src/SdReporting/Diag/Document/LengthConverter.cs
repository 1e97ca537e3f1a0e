// Missing piece: one length as text ("12", "12px", "1in", "2.5cm", "10pt", "Auto") in device
// independent pixels (1/96 inch).
using System.Globalization;

namespace Diag.Document
{
    internal static class LengthConverter
    {
        /// <summary>
        /// Each factor turns one unit into device-independent pixels: 1 in = 96, 1 cm = 96/2.54 ≈
        /// 37.8, 1 pt = 96/72 ≈ 1.33.
        /// </summary>
        private static readonly (string Unit, double Factor)[] Units =
        {
            ("px", 1.0),
            ("in", 96.0),
            ("cm", 96.0 / 2.54),
            ("pt", 96.0 / 72.0),
        };

        internal static double FromString(string s, CultureInfo cultureInfo)
        {
            string value = s.Trim();
            // "Auto" in any case becomes NaN, which ToString turns back into "Auto".
            if (string.Equals(value, "Auto", StringComparison.OrdinalIgnoreCase))
                return double.NaN;

            double factor = 1.0;
            // Only the first matching suffix is stripped, and a value with no known suffix keeps
            // factor 1 as plain pixels. For example, "2.5cm" gives 2.5 × 37.795 ≈ 94.49.
            foreach (var (unit, unitFactor) in Units)
            {
                if (value.EndsWith(unit, StringComparison.OrdinalIgnoreCase))
                {
                    factor = unitFactor;
                    value = value.Substring(0, value.Length - unit.Length);
                    break;
                }
            }
            // The text left must parse as a number in cultureInfo, or double.Parse throws.
            return double.Parse(value, NumberStyles.Float, cultureInfo) * factor;
        }

        internal static string ToString(double l, CultureInfo cultureInfo)
        {
            return double.IsNaN(l) ? "Auto" : Convert.ToString(l, cultureInfo);
        }
    }
}
