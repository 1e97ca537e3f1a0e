/*
 * Places text in the innermost open block. With no open block it wraps the text in a new document
 * paragraph and renders that; otherwise it appends the text to the open paragraph, or adds a new
 * paragraph to the block's list.
 */
using Diag.Document;
using System.Windows.Documents;

namespace Diag.Ui.Document.FlowDoc.Formatters
{
	internal class TextFormatter : ToFlowDocFormatter<Diag.Document.Text>
	{
		protected override void OnAdd(Diag.Document.Text element, ToFlowDocSettings flowDocSettings)
		{
			if (flowDocSettings.BlockStackItems.Count == 0)
			{
				// This is the path taken at the top level, outside any paragraph or table cell.
				new Diag.Document.Paragraph(element).AddToFlowDoc(flowDocSettings);
				return;
			}

			BlockStackItem current = flowDocSettings.BlockStackItems.Peek();

			if (current.CurrentBlock is System.Windows.Documents.Paragraph paragraph)
			{
				paragraph.Append(element, flowDocSettings);
				return;
			}

			// The open block is not a paragraph, so the text gets a paragraph of its own.
			System.Windows.Documents.Paragraph newParagraph = new System.Windows.Documents.Paragraph();
			newParagraph.Append(element, flowDocSettings);
			current.Blocks.Add(newParagraph);
		}
	}
}
