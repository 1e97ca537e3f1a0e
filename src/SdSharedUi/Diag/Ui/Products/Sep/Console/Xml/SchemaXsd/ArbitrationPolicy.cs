// Missing piece: schema element ArbitrationPolicy, held by UserInterface.ArbitrationPolicy.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class ArbitrationPolicy : Schema
    {
    }
}
