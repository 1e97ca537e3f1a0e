// Missing piece: schema element ElsLicense, held by LicenseChain.ElsLicense; RenewLicensePlus.ElsLicense.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class ElsLicense : Schema
    {
    }
}
