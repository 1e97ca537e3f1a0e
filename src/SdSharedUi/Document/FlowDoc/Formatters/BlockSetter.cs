/*
 * Copies the layout and pagination properties of a document-model block onto a WPF flow-document
 * block. Colours and thicknesses go through conversion helpers, most enums are cast by number, and
 * text alignment uses its own conversion.
 */
using System.Windows.Documents;
using System.Windows;

namespace Diag.Ui.Document.FlowDoc.Formatters
{
    /// <summary>
    /// Extensions class for setting properties from Document Block class into Flow Document Block class.
    /// </summary>
    internal static class BlockSetter
    {
        /// <summary>
        /// A null source leaves the target unchanged.
        /// </summary>
        internal static void SetFrom(this System.Windows.Documents.Block toBlock, Diag.Document.Block fromBlock)
        {
            if (fromBlock == null)
                return;
            toBlock.BorderBrush = fromBlock.BorderBrushColor.ToBrush();
            toBlock.BorderThickness = fromBlock.BorderThickness.ToThickness();
            toBlock.BreakColumnBefore = fromBlock.BreakColumnBefore;
            toBlock.BreakPageBefore = fromBlock.BreakPageBefore;
            // These casts map by underlying integer value, so the source enums must number their
            // members the same way as WPF's WrapDirection, FlowDirection and LineStackingStrategy.
            toBlock.ClearFloaters = (WrapDirection)fromBlock.ClearFloaters;
            toBlock.FlowDirection = (FlowDirection)fromBlock.FlowDirection;
            toBlock.IsHyphenationEnabled = fromBlock.IsHyphenationEnabled;
            toBlock.LineHeight = fromBlock.LineHeight;
            toBlock.LineStackingStrategy = (LineStackingStrategy)fromBlock.LineStackingStrategy;
            toBlock.Margin = fromBlock.Margin.ToThickness();
            toBlock.Padding = fromBlock.Padding.ToThickness();
            // Alignment goes through ConvertTo instead of a numeric cast like the enums above.
            toBlock.TextAlignment = fromBlock.TextAlignment.ConvertTo();
        }
    }
}
