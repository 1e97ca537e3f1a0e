// Missing piece: schema element MissingDefMessageToDisplay, held by AvVirusDefOptions.MissingDefMessageToDisplay.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class MissingDefMessageToDisplay : Schema
    {
    }
}
