// Missing piece: schema element FwSmartArp, held by SecuritySetting.FwSmartArp.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class FwSmartArp : Schema
    {
    }
}
