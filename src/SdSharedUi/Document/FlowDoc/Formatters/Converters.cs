/*
 * Extension methods that turn document-model values into their WPF counterparts: thickness,
 * System.Drawing colors, font style and font weight. A further method checks whether a font size
 * was actually set. ToBrush builds on ToMediaColor, and the other methods stand alone.
 */
using System.Windows;
using System.Windows.Media;

namespace Diag.Ui.Document.FlowDoc.Formatters
{
    // Holds extension methods for converting Document classes to Windows Media Classes.
    internal static class Converters
    {
        /// <summary>
        /// Convert Diag.Document.Thickness to Windows.Thickness class.
        /// </summary>
        /// <param name="thickness"></param>
        /// <returns></returns>
        internal static Thickness ToThickness(this Diag.Document.Thickness thickness)
        {
            // The WPF constructor takes left, top, right, bottom in that order, which matches the
            // fields here by name.
            return new Thickness(thickness.Left, thickness.Top, thickness.Right, thickness.Bottom);
        }

        internal static Brush ToBrush(this System.Drawing.Color color)
        {
            // Each call creates a new SolidColorBrush, so brushes are not shared between callers.
            return new SolidColorBrush(color.ToMediaColor());
        }

        internal static System.Windows.Media.Color ToMediaColor(this System.Drawing.Color color)
        {
            // The alpha channel is copied as well, so a transparent drawing color stays
            // transparent in WPF.
            return Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// Treats 0 and NaN as "no size given"; any other value, negative numbers included, counts
        /// as a size. Append uses this before it sets Run.FontSize.
        /// </summary>
        internal static bool IsFontSize(this double value)
        {
            return value != 0
                   && !double.IsNaN(value);
        }

        internal static FontStyle ToFontStyle(this Diag.Document.FontStyle fontStyle)
        {
            // FontStyle is tested as a flag set, so Bold|Italic still yields Italic; the bold and
            // underline bits are ignored here.
            if ((fontStyle & Diag.Document.FontStyle.Italic) == Diag.Document.FontStyle.Italic)
                return System.Windows.FontStyles.Italic;
            return System.Windows.FontStyles.Normal;
        }

        internal static FontWeight ToFontWeight(this Diag.Document.FontWeight fontWeight)
        {
            switch (fontWeight)
            {
                case Diag.Document.FontWeight.Thin:
                    return System.Windows.FontWeights.Thin;
                case Diag.Document.FontWeight.ExtraLight:
                    return System.Windows.FontWeights.ExtraLight;
                case Diag.Document.FontWeight.Light:
                    return System.Windows.FontWeights.Light;
                case Diag.Document.FontWeight.Normal:
                    return System.Windows.FontWeights.Normal;
                case Diag.Document.FontWeight.Medium:
                    return System.Windows.FontWeights.Medium;
                case Diag.Document.FontWeight.DemiBold:
                    return System.Windows.FontWeights.DemiBold;
                case Diag.Document.FontWeight.Bold:
                    return System.Windows.FontWeights.Bold;
                case Diag.Document.FontWeight.ExtraBold:
                    return System.Windows.FontWeights.ExtraBold;
                case Diag.Document.FontWeight.Black:
                    return System.Windows.FontWeights.Black;
                // Any value not named above maps to ExtraBlack, the heaviest WPF weight.
                default:
                    return System.Windows.FontWeights.ExtraBlack;
            }
        }
    }
}
