// Missing piece: schema element FwTimeTrigger, held by TriggerCondition.FwTimeTrigger.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class FwTimeTrigger : Schema
    {
    }
}
