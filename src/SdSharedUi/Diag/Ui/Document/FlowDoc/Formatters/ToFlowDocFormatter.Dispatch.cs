// Missing half of the partial ToFlowDocFormatter<T>: the IToFlowDocFormatter members, which hand the
// element on to the typed OnAdd / OnItemsSettings of the formatter.
using Diag.Document;

namespace Diag.Ui.Document.FlowDoc.Formatters
{
    internal abstract partial class ToFlowDocFormatter<T>
    {
        public void AddToFlowDoc(Element element, ToFlowDocSettings flowDocSettings)
        {
            OnAdd((T)element, flowDocSettings);
        }

        public ToFlowDocSettings ItemsSettings(Element element, ToFlowDocSettings flowDocSettings)
        {
            return OnItemsSettings((T)element, flowDocSettings);
        }
    }
}
