// Missing piece: schema element BufferOverrunAppComPackPool, held by ObjectPool.BufferOverrunAppComPackPool.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class BufferOverrunAppComPackPool : Schema
    {
    }
}
