// Missing piece: schema element LicenseCode, held by License.LicenseCode.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class LicenseCode : Schema
    {
    }
}
