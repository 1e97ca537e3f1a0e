/*
 * Renders a section title as a paragraph holding the title in bold italic 16-point text, followed
 * by a thin black rule, by building document elements and passing them to the other formatters.
 */
using Diag.Document;
using System.Collections.Generic;
using System.Drawing;

namespace Diag.Ui.Document.FlowDoc.Formatters
{
	internal class SectionTitleFormatter : ToFlowDocFormatter<SectionTitle>
	{
		protected override void OnAdd(SectionTitle element, ToFlowDocSettings flowDocSettings)
		{
			Paragraph section = CreateSection(element);
			section.AddToFlowDoc(flowDocSettings);
		}

		private Paragraph CreateSection(SectionTitle element)
		{
			Text text = new Text(element.Title)
			{
				FontStyle = Diag.Document.FontStyle.Italic,
				FontWeight = FontWeight.Bold,
				FontSize = 16,
			};

			// The line runs from 0 to 1, and Stretch.Fill scales it to the width it is given.
			Line line = new Line()
			{
				X1 = 0,
				Y1 = 0,
				X2 = 1,
				Y2 = 0,
				StrokeColor = Color.Black,
				StrokeThickness = .5,
				Stretch = Stretch.Fill,
			};

			return new Paragraph()
			{
				Items = new List<Element>()
				{
					text,
					line,
				},
			};
		}
	}
}
