/*
 * Tick bar that draws a text label under each tick. The labels come from a comma-separated string
 * built from the processor count. OnRender draws one label per TickFrequency step from 0 to
 * Maximum - Minimum, centred on the tick position shifted by half of ReservedSpace. Ticks past the
 * last label get empty text.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Diag.Ui.CustomControls
{
    public class NumberedTickBar : TickBar
    {
        protected override void OnRender(DrawingContext dc)
        {
            var strTickBar = CreateTickBarText().Split(',');

            FormattedText text;
            var size = new Size(ActualWidth, ActualHeight);
            var range = Maximum - Minimum;
            var middle = ReservedSpace / 2.0;
            size.Width -= ReservedSpace;
            // With width 200, ReservedSpace 10, TickFrequency 1 and range 7: (200 - 10) * 1 / 7 ≈
            // 27.1 per tick. Tick 2 is then centred at 54.3 + 5.
            var individualTickWidth = size.Width * TickFrequency / (Maximum - Minimum);

            var tlenII = 0;

            for (var i = 0.0; i <= range; i += TickFrequency)
            {
                string positionText;
                try
                {
                    // When there are fewer labels than ticks, the index runs past the array and
                    // the label becomes empty.
                    positionText = strTickBar[tlenII];
                }
                catch (IndexOutOfRangeException)
                {
                    positionText = "";
                }

                text = new FormattedText(
                    positionText,
                    CultureInfo.GetCultureInfo("en-us"),
                    FlowDirection.LeftToRight,
                    new Typeface("Verdana"),
                    10,
                    Brushes.Black);


                // Each label is centred horizontally on its tick and drawn at a fixed y of 10.
                dc.DrawText(text, new Point((individualTickWidth * i) + middle - (text.Width / 2), 10));
                tlenII++;
            }
            base.OnRender(dc);
        }

        private string CreateTickBarText()
        {
            // Fewer than 3 processors gives the single label "1". Otherwise each i from 1 to count
            // - 1 is appended: odd i as the number, even i as ",,". For 6 processors this gives
            // "1,,3,,5", which splits into "1", "", "3", "", "5", so labels appear on alternate
            // ticks.
            var result = Environment.ProcessorCount;
            if (result < 3)
            {
                return "1";
            }
            var builder = new StringBuilder();
            for (int i = 1; i < result; i++)
            {
                var p1 = "";
                if (IsEven(i) == true)
                {
                    p1 = ",,";
                }
                else
                {
                    p1 = i + "";
                }
                builder.Append(p1);
            }
            return builder.ToString();
        }
        private bool IsEven(int value)
        {
            return value % 2 == 0;
        }
    }
}
