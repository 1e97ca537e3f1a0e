// Missing piece: schema element UpgradeLicense, held by License.UpgradeLicense.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class UpgradeLicense : Schema
    {
    }
}
