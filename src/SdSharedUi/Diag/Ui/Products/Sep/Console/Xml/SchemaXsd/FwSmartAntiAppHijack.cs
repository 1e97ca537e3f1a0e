// Missing piece: schema element FwSmartAntiAppHijack, held by SecuritySetting.FwSmartAntiAppHijack.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class FwSmartAntiAppHijack : Schema
    {
    }
}
