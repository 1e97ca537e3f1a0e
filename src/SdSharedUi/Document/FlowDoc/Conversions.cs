/*
 * Maps the document model's text alignment values onto WPF TextAlignment through an extension
 * method, and sends any unmatched value to centered text.
 */
using System.Windows;

namespace Diag.Ui.Document.FlowDoc
{
    /// <summary>
    /// Black magic - extension methods for convert-to-based-on-enum-value. 
    /// </summary>
    internal static class Conversions
    {
        internal static TextAlignment ConvertTo(this Diag.Document.TextAlignment textAlignment)
        {
            switch (textAlignment)
            {
                case Diag.Document.TextAlignment.Center:
                    return TextAlignment.Center;
                case Diag.Document.TextAlignment.Left:
                    return TextAlignment.Left;
                case Diag.Document.TextAlignment.Right:
                    return TextAlignment.Right;
                case Diag.Document.TextAlignment.Justify:
                    return TextAlignment.Justify;
                // Any value not matched above yields Center, the same result as an explicit
                // Center.
                default:
                    return TextAlignment.Center;
            }
        }
    }
}
