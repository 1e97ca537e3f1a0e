// Missing piece: schema element FwTrojanProtection, held by SecuritySetting.FwTrojanProtection.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class FwTrojanProtection : Schema
    {
    }
}
