// Missing piece: schema element SourceInfo, held by MemPolicy.SourceInfo.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class SourceInfo : Schema
    {
    }
}
