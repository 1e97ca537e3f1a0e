// Missing piece: schema element AdminDefinedScanPool, held by ObjectPool.AdminDefinedScanPool.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class AdminDefinedScanPool : Schema
    {
    }
}
