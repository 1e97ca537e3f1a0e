// Missing piece: schema element FwNetbiosProtection, held by SecuritySetting.FwNetbiosProtection.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class FwNetbiosProtection : Schema
    {
    }
}
