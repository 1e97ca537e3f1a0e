// Missing piece: schema element SoftwarePackagePool, held by ObjectPool.SoftwarePackagePool.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class SoftwarePackagePool : Schema
    {
    }
}
