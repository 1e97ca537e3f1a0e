using Diag.Document;
using Diag.Ui.Document.FlowDoc.Documents;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Shapes;

namespace Diag.Ui.Document.FlowDoc.Formatters
{
	/// <summary>
	/// Draws a line as a WPF shape inside its own block, added to the open block when there is one
	/// and to the document otherwise.
	/// </summary>
	internal class LineFormatter : ToFlowDocFormatter<Diag.Document.Line>
	{
		protected override void OnAdd(Diag.Document.Line element, ToFlowDocSettings flowDocSettings)
		{
			BlockUIContainer container = new BlockUIContainer(new System.Windows.Shapes.Line
			{
				X1 = element.X1,
				Y1 = element.Y1,
				X2 = element.X2,
				Y2 = element.Y2,
				Stroke = Converters.ToBrush(element.StrokeColor),
				StrokeThickness = element.StrokeThickness,
				Stretch = (System.Windows.Media.Stretch)element.Stretch,
			});

			flowDocSettings.Add(container);
		}
	}
}
