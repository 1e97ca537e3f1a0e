// Missing piece: schema element PatternWarningMessage, held by AvVirusDefOptions.PatternWarningMessage.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class PatternWarningMessage : Schema
    {
    }
}
