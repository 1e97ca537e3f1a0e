// Missing piece: schema element OverdeployedLicense, held by License.OverdeployedLicense.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class OverdeployedLicense : Schema
    {
    }
}
