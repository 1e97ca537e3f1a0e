// Missing piece: schema element Extension, held by FileTypes.Extension.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class Extension : Schema
    {
    }
}
