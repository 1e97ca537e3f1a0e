// Missing piece: schema element TrialwareLicense, held by License.TrialwareLicense.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class TrialwareLicense : Schema
    {
    }
}
