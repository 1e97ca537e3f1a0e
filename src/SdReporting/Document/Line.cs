/*
 * Line element given by two end points, a stroke thickness, a color and a stretch.
 */
namespace Diag.Document
{
    using System;
    using System.Drawing;

    [Serializable]
    public class Line : Element
    {
        /// <summary>
        /// Coordinates and thickness start as NaN rather than 0, so unset values stay distinct;
        /// test them with Double.IsNaN.
        /// </summary>
        public Double X1 { get; set; } = Double.NaN;
        public Double Y1 { get; set; } = Double.NaN;
        public Double X2 { get; set; } = Double.NaN;
        public Double Y2 { get; set; } = Double.NaN;
        public Double StrokeThickness { get; set; } = Double.NaN;
        public Color StrokeColor { get; set; }
        public Stretch Stretch { get; set; }
    }
}
