// Missing piece: schema element BufferOverrunAppComCode, held by BufferOverrunAppComPackContent.BufferOverrunAppComCode.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class BufferOverrunAppComCode : Schema
    {
    }
}
