/*
 * Converts a document paragraph into a WPF paragraph with its layout and text style, then renders
 * each child item into it through the block stack.
 */
using Diag.Document;
using System.Windows;

namespace Diag.Ui.Document.FlowDoc.Formatters
{
	internal class ParagraphFormatter : ToFlowDocFormatter<Paragraph>
	{
		protected override void OnAdd(Paragraph element, ToFlowDocSettings flowDocSettings)
		{
			System.Windows.Documents.Paragraph paragraph = new System.Windows.Documents.Paragraph()
			{
				KeepTogether = element.KeepTogether,
				KeepWithNext = element.KeepWithNext,
				MinOrphanLines = element.MinOrphanLines,
				MinWidowLines = element.MinWidowLines,
			};

			paragraph.SetFrom(element);
			paragraph.SetFrom((TextStyle)element);

			// KeepWithNext also forces KeepTogether.
			if (element.KeepWithNext)
			{
				paragraph.KeepTogether = true;
				paragraph.KeepWithNext = true;
			}

			// While this entry is on top of the stack, children such as text are written into this
			// paragraph.
			BlockStackItem stackItem = new BlockStackItem(nameof(ParagraphFormatter), paragraph);
			flowDocSettings.BlockStackItems.Push(stackItem);

			foreach (Element item in element.Items)
			{
				item.AddToFlowDoc(flowDocSettings);
			}

			// Popping before Add sends the finished paragraph to the enclosing level instead of
			// into itself.
			flowDocSettings.BlockStackItems.Pop();
			flowDocSettings.Add(stackItem);
		}
	}
}
