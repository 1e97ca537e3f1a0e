// Missing piece: schema element FwProtocolContainer, held by FwServiceTrigger.FwProtocolContainer.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class FwProtocolContainer : Schema
    {
    }
}
