// Missing piece: the four side lengths of a block's border, margin and padding.
using System.ComponentModel;

namespace Diag.Document
{
    [TypeConverter(typeof(ThicknessConverter))]
    public struct Thickness : IEquatable<Thickness>
    {
        /// <summary>
        /// Sets every side to the same length, so Thickness(2) gives 2 on left, top, right and
        /// bottom.
        /// </summary>
        public Thickness(double uniformLength)
        {
            Left = Top = Right = Bottom = uniformLength;
        }

        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }

        /// <summary>
        /// Each side is compared with double.Equals, so two NaN sides count as equal, and == and !=
        /// below use this method too.
        /// </summary>
        public bool Equals(Thickness other) =>
            Left.Equals(other.Left) && Top.Equals(other.Top) && Right.Equals(other.Right) && Bottom.Equals(other.Bottom);

        public override bool Equals(object obj) => obj is Thickness other && Equals(other);

        /// <summary>
        /// The hash is built from the same four sides that Equals compares, so equal values hash
        /// alike.
        /// </summary>
        public override int GetHashCode() => HashCode.Combine(Left, Top, Right, Bottom);

        public static bool operator ==(Thickness a, Thickness b) => a.Equals(b);
        public static bool operator !=(Thickness a, Thickness b) => !a.Equals(b);

        /// <summary>
        /// Formats with the invariant culture, so the text does not change with the machine's
        /// culture settings.
        /// </summary>
        public override string ToString() => ThicknessConverter.ToString(this, System.Globalization.CultureInfo.InvariantCulture);
    }
}
