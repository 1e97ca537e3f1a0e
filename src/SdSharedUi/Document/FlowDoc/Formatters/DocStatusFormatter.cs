/*
 * Renders a DocStatus element as text in the flow document. With no open block-stack entry, it
 * wraps the element in a document Paragraph and formats that like any other element. Otherwise it
 * appends the status text to the top entry's open paragraph, or to a new paragraph placed in that
 * entry's Blocks.
 */
using Diag.Document;

namespace Diag.Ui.Document.FlowDoc.Formatters
{
    /// <summary>
    /// Formats a SystemDoc's Status element to an instance of flow document.
    /// </summary>
    internal class DocStatusFormatter : ToFlowDocFormatter<DocStatus>
    {
        protected override void OnAdd(DocStatus element, ToFlowDocSettings settings)
        {
            if(settings.BlockStackItems.Count == 0)
            {
                new Paragraph(element).AddToFlowDoc(settings);
                return;
            }
            // ToBreakFixStr produces the display string for the status value.
            Text text = new Text(Diag.Document.Converters.ToBreakFixStr(element.Status));

            var blockStackItem = settings.BlockStackItems.Peek();
            if (blockStackItem.CurrentBlock is System.Windows.Documents.Paragraph p)
            {
                p.Append(text, settings);
                return;
            }

            // The new paragraph goes into Blocks but does not become CurrentBlock, so later inline
            // content does not join it.
            var p2 = new System.Windows.Documents.Paragraph();
            p2.Append(text, settings);
            blockStackItem.Blocks.Add(p2);
        }
    }
}
