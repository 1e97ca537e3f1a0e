// Missing piece: schema element FwScreenSaverTrigger, held by TriggerCondition.FwScreenSaverTrigger.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class FwScreenSaverTrigger : Schema
    {
    }
}
