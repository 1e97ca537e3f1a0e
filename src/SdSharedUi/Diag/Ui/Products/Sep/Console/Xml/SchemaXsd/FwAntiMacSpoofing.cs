// Missing piece: schema element FwAntiMacSpoofing, held by SecuritySetting.FwAntiMacSpoofing.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class FwAntiMacSpoofing : Schema
    {
    }
}
