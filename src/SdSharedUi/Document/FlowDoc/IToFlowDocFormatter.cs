/*
 * Formatter contract that adds an Element to a flow document with given settings, and returns
 * settings computed from an element.
 */
using Diag.Document;

namespace Diag.Ui.Document.FlowDoc
{
    internal interface IToFlowDocFormatter
    {
        void AddToFlowDoc(Element element, ToFlowDocSettings flowDocSettings);
        ToFlowDocSettings ItemsSettings(Element element, ToFlowDocSettings flowDocSettings);
    }
}
