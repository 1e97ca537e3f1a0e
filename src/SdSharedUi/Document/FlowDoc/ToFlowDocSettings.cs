/*
 * Carries the settings for one flow-document conversion: the base settings, the target
 * FlowDocument and a stack of open block containers. Add(TextElement) routes content into the top
 * stack entry, or straight into the document when the stack is empty. Add(BlockStackItem) flushes
 * a finished entry into the entry then on top, or into the document. The entry must be off the
 * stack before it is flushed, or it would receive its own content.
 */
using System.Collections.Generic;
using System.Windows.Documents;
using Diag.Database;
using Diag.Document;
using Diag.Document;
using Diag.Ui;

namespace Diag.Ui.Document.FlowDoc
{
    public class ToFlowDocSettings : Settings
    {
        internal FlowDocument FlowDocument { get; private set; }
        internal Stack<BlockStackItem> BlockStackItems { get; set; } = new Stack<BlockStackItem>();

        public ToFlowDocSettings(FlowDocument flowDocument, Display display, Output output, SdDoc sdDoc,
            UserData userData, IDbReader dbReader)
            : base(display, Output.Screen, sdDoc, userData, dbReader)
        {
            FlowDocument = flowDocument;
        }

        /// <summary>
        /// The copy gets only FlowDocument here plus whatever the base copy carries;
        /// BlockStackItems is not copied, so it starts as a new, empty stack.
        /// </summary>
        public ToFlowDocSettings(ToFlowDocSettings settings) :
            base(settings)
        {
            FlowDocument = settings.FlowDocument;
        }

        /// <summary>
        /// With an empty stack, only Block elements reach the document; inline elements are
        /// dropped.
        /// </summary>
        public void Add(TextElement textElement)
        {
            if (BlockStackItems.Count > 0)
                BlockStackItems.Peek().Add(textElement);
            else if (textElement is System.Windows.Documents.Block block)
                FlowDocument.Blocks.Add(block);
        }

        public void Add(BlockStackItem blockStackItem)
        {
            if (BlockStackItems.Count > 0)
            {
                var bsi = BlockStackItems.Peek();
                if (blockStackItem.Blocks.Count > 0)
                {
                    bsi.Blocks.AddRange(blockStackItem.Blocks);
                }

                // Only a paragraph that received inlines is kept, so the empty paragraph left open
                // after a block is not added. Example: Blocks [P(A), B] with an empty CurrentBlock
                // flushes just P(A) and B.
                if (blockStackItem.CurrentBlock is System.Windows.Documents.Paragraph p)
                {
                    if (p.Inlines.Count > 0)
                    {
                        bsi.Blocks.Add(p);
                    }
                }

                return;
            }

            // With no enclosing entry, the same rules apply but write directly into the document.
            if (blockStackItem.Blocks.Count > 0)
            {
                FlowDocument.Blocks.AddRange(blockStackItem.Blocks);
            }

            if (blockStackItem.CurrentBlock is System.Windows.Documents.Paragraph p2)
            {
                if (p2.Inlines.Count > 0)
                {
                    FlowDocument.Blocks.Add(p2);
                }
            }
        }
    }
}
