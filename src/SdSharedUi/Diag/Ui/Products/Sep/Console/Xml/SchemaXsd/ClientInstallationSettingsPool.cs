// Missing piece: schema element ClientInstallationSettingsPool, held by ObjectPool.ClientInstallationSettingsPool.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class ClientInstallationSettingsPool : Schema
    {
    }
}
