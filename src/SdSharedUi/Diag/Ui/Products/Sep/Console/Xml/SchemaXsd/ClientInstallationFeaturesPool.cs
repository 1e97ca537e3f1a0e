// Missing piece: schema element ClientInstallationFeaturesPool, held by ObjectPool.ClientInstallationFeaturesPool.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class ClientInstallationFeaturesPool : Schema
    {
    }
}
