// Missing piece: schema element RsaTempToken, held by SemAdministrator.RsaTempToken.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class RsaTempToken : Schema
    {
    }
}
