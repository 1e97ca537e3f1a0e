// Missing piece: schema element FwStealthModeBrowsing, held by SecuritySetting.FwStealthModeBrowsing.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class FwStealthModeBrowsing : Schema
    {
    }
}
