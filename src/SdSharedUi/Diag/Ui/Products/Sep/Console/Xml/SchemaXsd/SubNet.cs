// Missing piece: schema element SubNet, held by NetworkACL.SubNet.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class SubNet : Schema
    {
    }
}
