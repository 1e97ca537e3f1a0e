// Missing piece: schema element DomainId, held by LoginNotification.DomainId.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class DomainId : Schema
    {
    }
}
