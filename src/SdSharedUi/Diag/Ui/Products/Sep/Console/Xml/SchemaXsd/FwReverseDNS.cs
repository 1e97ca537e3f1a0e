// Missing piece: schema element FwReverseDNS, held by SecuritySetting.FwReverseDNS.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class FwReverseDNS : Schema
    {
    }
}
