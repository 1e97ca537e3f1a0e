// Missing piece: schema element FwNetworkInterfaceTrigger, held by TriggerCondition.FwNetworkInterfaceTrigger.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class FwNetworkInterfaceTrigger : Schema
    {
    }
}
