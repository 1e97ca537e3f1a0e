using Diag.Document;

namespace Diag.Ui.Document.FlowDoc.Formatters
{
    /// <summary>
    /// Element class is the core base class for all FlowDoc related classes. Formatter as a core FlowDoc formatter class.
    /// </summary>
    internal class ElementsFormatter : ToFlowDocFormatter<Elements>
    {
        /// <summary>
        /// Children are added in order with the same settings; the display filter applied by
        /// AddItems is not used here.
        /// </summary>
        protected override void OnAdd(Elements element, ToFlowDocSettings settings)
        {
            foreach (Diag.Document.Element i in element.Items)
                i.AddToFlowDoc(settings);
        }
    }
}
