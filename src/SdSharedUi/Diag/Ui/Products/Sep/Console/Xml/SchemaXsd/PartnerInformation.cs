// Missing piece: schema element PartnerInformation, held by SemConfigRoot.PartnerInformation.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class PartnerInformation : Schema
    {
    }
}
