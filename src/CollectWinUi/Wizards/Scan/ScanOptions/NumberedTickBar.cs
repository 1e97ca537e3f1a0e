/*
 * Draws numeric labels along a slider's tick bar, with label text built from the processor count
 * in SdProcessor. OnRender splits the comma-joined text from CreateTickBarText, writes one label
 * per tick across the width left after ReservedSpace, and then lets the base class draw the tick
 * marks.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Diag.Collect.Lib;

namespace Diag.Collect.Win.Ui.Wizards.Scan.ScanOptions;

public class NumberedTickBar : TickBar
{
    protected override void OnRender(DrawingContext dc)
    {
        // A count of 4 gives "1,2,3". Any count below 3 gives ",1", so the first tick is blank and
        // the second reads 1.
        string[] labels = CreateTickBarText().Split(',');

        FormattedText formattedText;
        Size tickBarSize = new Size(ActualWidth, ActualHeight);

        double delta = (Maximum - Minimum);
        // Half of the reserved space is added as a left offset, which leaves the other half at the
        // right end.
        double spaceToAdd = (ReservedSpace * 0.5);
        tickBarSize.Width = tickBarSize.Width - ReservedSpace;
        double dx = tickBarSize.Width * TickFrequency / (Maximum - Minimum);

        int y = 0;
        for (double x = 0d; x <= delta; x += TickFrequency)
        {
            string label;
            // Ticks past the last label fall into the catch and are drawn with an empty string.
            try
            {
                label = labels[y];
            }
            catch (IndexOutOfRangeException)
            {
                label = "";
            }
            formattedText = new FormattedText(label, CultureInfo.GetCultureInfo("en-us"), FlowDirection.LeftToRight, new Typeface("Verdana"), 10, Brushes.Black);
            // Subtracting half the text width centres each label on its tick position, 10 units
            // down from the top.
            dc.DrawText(formattedText, new Point(dx * x + spaceToAdd - (formattedText.Width / 2), 10));
            y++;
        }
        base.OnRender(dc);
    }

    private string CreateTickBarText()
    {
        int numProcessors = SdProcessor.Count;

        if (numProcessors < 3)
        {
            return "" + "," + "1";
        }

        StringBuilder startingText = new StringBuilder();

        for (int i = 1; i < numProcessors; i++)
        {
            if (i == 1)
            {
                startingText.Append($"{i}");
            }
            else
            {
                startingText.Append($",{i}");
            }
        }

        return startingText.ToString();
    }

    private bool IsEven(int value)
    {
        return value % 2 == 0;
    }
}
