// Missing piece: schema element HiRequirement, held by HiReqTemplate.HiRequirement.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class HiRequirement : Schema
    {
    }
}
