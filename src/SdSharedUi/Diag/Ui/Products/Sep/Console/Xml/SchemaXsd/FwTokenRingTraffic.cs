// Missing piece: schema element FwTokenRingTraffic, held by SecuritySetting.FwTokenRingTraffic.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class FwTokenRingTraffic : Schema
    {
    }
}
