// Missing piece: schema element HiPredefinedReqBody, held by HiPredefinedReqUpdate.HiPredefinedReqBody.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class HiPredefinedReqBody : Schema
    {
    }
}
