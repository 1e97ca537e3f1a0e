// Missing piece: schema element ComputerImagePool, held by ObjectPool.ComputerImagePool.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class ComputerImagePool : Schema
    {
    }
}
