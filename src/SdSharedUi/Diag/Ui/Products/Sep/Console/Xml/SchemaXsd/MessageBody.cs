// Missing piece: schema element MessageBody, held by MailContent.MessageBody.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class MessageBody : Schema
    {
    }
}
