// Missing piece: schema element FwAntiAppHijacking, held by SecuritySetting.FwAntiAppHijacking.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class FwAntiAppHijacking : Schema
    {
    }
}
