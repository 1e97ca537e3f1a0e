// Missing piece: schema element FwActiveResponse, held by SecuritySetting.FwActiveResponse.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class FwActiveResponse : Schema
    {
    }
}
