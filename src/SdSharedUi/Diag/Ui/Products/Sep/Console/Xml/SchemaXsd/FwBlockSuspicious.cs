// Missing piece: schema element FwBlockSuspicious, held by SecuritySetting.FwBlockSuspicious.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class FwBlockSuspicious : Schema
    {
    }
}
