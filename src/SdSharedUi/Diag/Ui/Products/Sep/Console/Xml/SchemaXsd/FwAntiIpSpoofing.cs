// Missing piece: schema element FwAntiIpSpoofing, held by SecuritySetting.FwAntiIpSpoofing.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class FwAntiIpSpoofing : Schema
    {
    }
}
