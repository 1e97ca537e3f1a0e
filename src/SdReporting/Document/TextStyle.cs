/*
 * Holds the font and color settings shared by text elements. FontSize defaults to NaN, stretch to
 * Medium and weight to Normal, while the colors default to the empty Color.
 */
using System.Drawing;

namespace Diag.Document {
    public class TextStyle : Element {
        public string FontFamily { get; set; }
        public double FontSize { get; set; } = double.NaN;
        public FontStretch FontStretch { get; set; } = FontStretch.Medium;
        public FontStyle FontStyle { get; set; }
        public FontWeight FontWeight { get; set; } = FontWeight.Normal;
        public Color Background { get; set; }
        public Color Foreground { get; set; }
        public Color TextColor { get; set; }
        public Color UnderlineColor { get; set; }

        /// <summary>
        /// Copies each of the nine style properties declared here from other, which must not be
        /// null. Members inherited from Element are left untouched.
        /// </summary>
        protected void Set(TextStyle other) {
            Background = other.Background;
            FontFamily = other.FontFamily;
            FontSize = other.FontSize;
            FontStretch = other.FontStretch;
            FontStyle = other.FontStyle;
            FontWeight = other.FontWeight;
            Foreground = other.Foreground;
            TextColor = other.TextColor;
            UnderlineColor = other.UnderlineColor;
        }
    }
}
