/*
 * Formatter for plain elements that adds nothing, so elements routed here leave no trace in the
 * flow document.
 */
using Diag.Document;

namespace Diag.Ui.Document.FlowDoc.Formatters
{
	internal class NoFormatter : ToFlowDocFormatter<Element>
	{
		protected override void OnAdd(Element element, ToFlowDocSettings flowDocSettings)
		{
		}
	}
}
