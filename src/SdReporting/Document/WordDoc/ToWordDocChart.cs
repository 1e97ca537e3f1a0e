/*
 * Turns a chart's labelled points into a chart embedded in a Word document. BuildChartParagraph
 * adds a new ChartPart to the main document part and fills it with a bar or 3D pie chart space. It
 * saves that part, then wraps a reference to the part's relationship id in an inline drawing
 * inside a new paragraph. Both builders take one label list and one value list from the same
 * points in the same order. Shared helpers write those lists as point caches, so label i and value
 * i share point index i.
 */
using Index = DocumentFormat.OpenXml.Drawing.Charts.Index;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DocumentFormat.OpenXml.Drawing.Charts;
using DocumentFormat.OpenXml.Packaging;
using A = DocumentFormat.OpenXml.Drawing;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using W = DocumentFormat.OpenXml.Wordprocessing;
using AChart = DocumentFormat.OpenXml.Drawing.Charts.Chart;

namespace Diag.Document.WordDoc
{
    /// <summary>
    /// Builds OpenXML DrawingML charts (BarChart / Pie3DChart) and embeds them
    /// in a Word document as ChartPart.
    /// </summary>
    internal static class ToWordDocChart
    {
        // 5 inches × 3 inches at 914400 EMU/inch
        private const long ChartWidthEmu  = 4_572_000L;
        private const long ChartHeightEmu = 2_743_200L;

        // ── entry point ───────────────────────────────────────────────────────

        internal static W.Paragraph BuildChartParagraph(
            MainDocumentPart mainPart,
            Chart chart,
            uint drawingId)
        {
            var chartPart = mainPart.AddNewPart<ChartPart>();

            // Any kind other than Bar falls through to the 3D pie builder.
            if (chart.Kind == Chart.ChartKind.Bar)
                chartPart.ChartSpace = BuildBarChartSpace(chart);
            else
                chartPart.ChartSpace = BuildPie3DChartSpace(chart);

            // Saving writes the built element tree into the part, so the chart XML is in place
            // before anything refers to the part.
            chartPart.ChartSpace.Save();

            // This relationship id links the main part to the chart part, and the drawing's
            // ChartReference uses it to find the chart.
            string relId = mainPart.GetIdOfPart(chartPart);
            // drawingId becomes the drawing's DocProperties id and name, so an id of 3 gives the
            // name "Chart 3".
            var drawing  = BuildDrawing(relId, drawingId, chart.Title ?? "Chart");

            return new W.Paragraph(new W.Run(drawing));
        }

        // ── Pie3D ─────────────────────────────────────────────────────────────

        private static ChartSpace BuildPie3DChartSpace(Chart chart)
        {
            // Null labels become empty strings so every category point has text, and both lists
            // keep the order of chart.Points.
            var categories = chart.Points.Select(p => p.Label ?? "").ToList();
            var values     = chart.Points.Select(p => p.Value).ToList();

            // There is only one series, at index 0 and order 0. Its name is the chart title, held
            // in a one-point string cache. The data labels show only each slice's value, with no
            // key, category, series name or percent.
            var series = new PieChartSeries(
                new Index    { Val = 0 },
                new Order    { Val = 0 },
                new SeriesText(
                    new StringReference(
                        new Formula(""),
                        new StringCache(
                            new PointCount { Val = 1 },
                            new StringPoint(new NumericValue(chart.Title ?? "")) { Index = 0 })
                    )
                ),
                new DataLabels(
                    new ShowLegendKey       { Val = false },
                    new ShowValue           { Val = true  },
                    new ShowCategoryName    { Val = false },
                    new ShowSeriesName      { Val = false },
                    new ShowPercent         { Val = false },
                    new ShowBubbleSize      { Val = false }
                ),
                BuildCategoryAxisData(categories),
                BuildValues(values)
            );

            // VaryColors set to true gives each slice its own color instead of one color for the
            // whole series.
            var pie3dChart = new Pie3DChart(
                new VaryColors { Val = true },
                series
            );

            // A pie has no axes, so the plot area holds only the pie chart, and the legend on the
            // right names the categories.
            var chartEl = new AChart(
                new PlotArea(
                    new Layout(),
                    pie3dChart
                ),
                new Legend(
                    new LegendPosition { Val = LegendPositionValues.Right }
                ),
                new PlotVisibleOnly { Val = true }
            );

            return new ChartSpace(
                new RoundedCorners { Val = false },
                chartEl
            );
        }

        // ── Bar ───────────────────────────────────────────────────────────────

        private static ChartSpace BuildBarChartSpace(Chart chart)
        {
            var categories = chart.Points.Select(p => p.Label ?? "").ToList();
            var values     = chart.Points.Select(p => p.Value).ToList();

            // This series is built the same way as the pie series but has no data labels.
            var series = new BarChartSeries(
                new Index   { Val = 0 },
                new Order   { Val = 0 },
                new SeriesText(
                    new StringReference(
                        new Formula(""),
                        new StringCache(
                            new PointCount { Val = 1 },
                            new StringPoint(new NumericValue(chart.Title ?? "")) { Index = 0 })
                    )
                ),
                BuildCategoryAxisData(categories),
                BuildValues(values)
            );

            // Column direction draws vertical bars, grouped side by side. The two axis ids must
            // match the AxisId and CrossingAxis values of the two axes below, so changing one
            // number means changing it in all four places.
            var barChart = new DocumentFormat.OpenXml.Drawing.Charts.BarChart(
                new BarDirection  { Val = BarDirectionValues.Column },
                new BarGrouping   { Val = BarGroupingValues.Clustered },
                series,
                new AxisId { Val = 111111111 },
                new AxisId { Val = 222222222 }
            );

            // The category axis runs along the bottom and crosses the value axis through the
            // shared id.
            var catAxis = new CategoryAxis(
                new AxisId       { Val = 111111111 },
                new Scaling(new Orientation { Val = OrientationValues.MinMax }),
                new Delete       { Val = false },
                new AxisPosition { Val = AxisPositionValues.Bottom },
                new CrossingAxis { Val = 222222222 }
            );

            // With MinMax orientation, values grow upward from the minimum on this left-hand axis.
            var valAxis = new ValueAxis(
                new AxisId       { Val = 222222222 },
                new Scaling(new Orientation { Val = OrientationValues.MinMax }),
                new Delete       { Val = false },
                new AxisPosition { Val = AxisPositionValues.Left },
                new CrossingAxis { Val = 111111111 }
            );

            var chartEl = new AChart(
                new PlotArea(
                    new Layout(),
                    barChart,
                    catAxis,
                    valAxis
                ),
                new Legend(
                    new LegendPosition { Val = LegendPositionValues.Right }
                ),
                new PlotVisibleOnly { Val = true }
            );

            return new ChartSpace(
                new RoundedCorners { Val = false },
                chartEl
            );
        }

        // ── shared data helpers ───────────────────────────────────────────────

        private static CategoryAxisData BuildCategoryAxisData(List<string> labels)
        {
            // PointCount is set to the label count first, and then one point per label is
            // appended. For example, labels "A","B" give a count of 2 with points at index 0 and
            // 1.
            var cache = new StringCache(
                new PointCount { Val = (uint)labels.Count }
            );

            // The counter is a uint to match the Index property, and it is cast back to int for
            // list access.
            for (uint i = 0; i < labels.Count; i++)
            {
                cache.Append(
                    new StringPoint(new NumericValue(labels[(int)i])) { Index = i }
                );
            }

            return new CategoryAxisData(
                new StringReference(
                    new Formula(""),
                    cache
                )
            );
        }

        private static DocumentFormat.OpenXml.Drawing.Charts.Values BuildValues(List<double> values)
        {
            // The "General" format code leaves number formatting to the chart's default.
            var cache = new NumberingCache(
                new FormatCode("General"),
                new PointCount { Val = (uint)values.Count }
            );

            for (uint i = 0; i < values.Count; i++)
            {
                // InvariantCulture makes 2.5 always come out as "2.5", never "2,5", whatever the
                // culture of the running thread.
                cache.Append(
                    new NumericPoint(new NumericValue(values[(int)i].ToString(CultureInfo.InvariantCulture))) { Index = i }
                );
            }

            return new DocumentFormat.OpenXml.Drawing.Charts.Values(
                new NumberReference(
                    new Formula(""),
                    cache
                )
            );
        }

        // ── Drawing wrapper ───────────────────────────────────────────────────

        private static W.Drawing BuildDrawing(string relId, uint drawingId, string name)
        {
            // Inline placement makes the chart flow with the text like a character. The extent is
            // the 5 × 3 inch size. The GraphicData Uri marks the content as a chart, so the reader
            // resolves the ChartReference id as a chart part.
            var inline = new DW.Inline(
                new DW.Extent { Cx = ChartWidthEmu, Cy = ChartHeightEmu },
                new DW.EffectExtent { LeftEdge = 0L, TopEdge = 0L, RightEdge = 0L, BottomEdge = 0L },
                new DW.DocProperties { Id = drawingId, Name = "Chart " + drawingId.ToString() },
                new A.Graphic(
                    new A.GraphicData(
                        new ChartReference { Id = relId }
                    )
                    { Uri = "http://schemas.openxmlformats.org/drawingml/2006/chart" }
                )
            )
            {
                // All distances are zero, so no extra space is added around the chart.
                DistanceFromTop    = 0U,
                DistanceFromBottom = 0U,
                DistanceFromLeft   = 0U,
                DistanceFromRight  = 0U
            };

            // The caller places this drawing in a run.
            return new W.Drawing(inline);
        }
    }
}
