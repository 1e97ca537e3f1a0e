// Missing piece: schema element InfectionInfo, held by MailContent.InfectionInfo.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class InfectionInfo : Schema
    {
    }
}
