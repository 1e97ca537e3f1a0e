// Missing piece: schema element FwSmartSmcTraffic, held by SecuritySetting.FwSmartSmcTraffic.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class FwSmartSmcTraffic : Schema
    {
    }
}
