/*
 * Renders a finding, unless it is filtered, as one paragraph of labelled parts, followed by the
 * finding's tests when it has any.
 */
using Diag.Document;

namespace Diag.Ui.Document.FlowDoc.Formatters
{
	internal class FindingFormatter : ToFlowDocFormatter<Finding>
	{
		protected override void OnAdd(Finding element, ToFlowDocSettings flowDocSettings)
		{
			// A filtered finding adds nothing at all, not even its tests.
			if (element.Status == Status.Filtered)
			{
				return;
			}

			Paragraph paragraph = new Paragraph()
			{
				FontWeight = FontWeight.Normal,
			};

			// Only the product title is wrapped in a new paragraph; the other parts are passed to
			// Add as they are.
			Add(paragraph, "Product: ", new Paragraph(element.ProductTitle));
			Add(paragraph, "Finding: ", element.Text);
			Add(paragraph, "Potential Impacts: ", element.Impact);
			Add(paragraph, "Recommendation: ", element.Recommendation);
			Add(paragraph, "Note: ", element.Notes);

			paragraph.AddToFlowDoc(flowDocSettings);

			if (element.Tests != null)
			{
				element.Tests.AddToFlowDoc(flowDocSettings);
			}
		}

		private void Add(Paragraph paragraph, string item, Paragraph itemParagraph)
		{
			// Missing or empty parts are skipped, so no label appears on its own.
			if (itemParagraph == null || itemParagraph.Items == null || itemParagraph.Items.Count == 0)
			{
				return;
			}

			itemParagraph.FontWeight = FontWeight.Normal;
			Text text = new Text(item, new Style(typeof(Text), new StyleSetter("FontStyle", FontStyle.Bold)));
			// The bold label goes at the start of the part's own paragraph, which is then nested
			// in the outer paragraph.
			itemParagraph.InsertFirst(text);
			paragraph.Items.Add(itemParagraph);
		}
	}
}
