// Missing piece: schema element OpDevicePool, held by ObjectPool.OpDevicePool.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class OpDevicePool : Schema
    {
    }
}
